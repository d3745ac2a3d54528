/*
 * Headless UI tests that take services from Splat's Locator, as the app's start registered them.
 * For each settings section, the test navigates to the view-model name stored in the section and
 * checks the view type and its DataContext. Without a licence, the settings view model must stay
 * on the licensing section, both when it opens and when the main window asks for another section.
 */
using System;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using AxisInfrastructure.Enums;
using Infrastructure.Extensions;
using Infrastructure.Services.Navigation;
using My100R_Avalonia11.ViewModels;
using Splat;
using Xunit;

namespace My100R_Avalonia11.Tests
{
    /// <summary>
    /// The settings pages as the program builds them (their jobs are tested behind the licence check in
    /// AxisInfrastructure.Tests.SettingsPagesTests).
    /// </summary>
    public class SettingsPagesTests
    {
        [AvaloniaFact]
        public void EachSettingsSection_ShowsItsPage_AndWithoutLicenceTheLicensingPage()
        {
            var navigation = Locator.Current.GetRequiredService<IAvaloniaNavigationService>();
            var settings = Locator.Current.GetRequiredService<SettingsViewModel>();

            // SectionType is a collection, so this checks that the selected section includes
            // License, not that it is the only type.
            Assert.Contains(ESettingsParameters.License, settings.SelectedSection.SectionType);
            foreach (var section in settings.Sections)
            {
                // Section.Value holds the view model's full type name as an object; the cast
                // throws InvalidCastException if a section stores anything but a string.
                string viewModelPath = (string)section.Section.Value;
                Control view = navigation.NavigateTo(viewModelPath);
                // Replace changes every occurrence, namespace included, e.g.
                // "My100R_Avalonia11.ViewModels.SettingsViewModel" becomes
                // "My100R_Avalonia11.Views.SettingsView".
                Assert.Equal(viewModelPath.Replace("ViewModel", "View"), view.GetType().FullName);
                Assert.Equal(viewModelPath, view.DataContext?.GetType().FullName);

                // The view is hosted in a shown window and the dispatcher queue is drained so that
                // load-time bindings and handlers actually run; closing the window keeps windows
                // from piling up across sections.
                var host = new Window { Content = view };
                host.Show();
                Dispatcher.UIThread.RunJobs();
                host.Close();
            }
        }

        [AvaloniaFact]
        public void FooterDeviceButton_WithoutLicence_KeepsTheLicensingPage()
        {
            var main = Locator.Current.GetRequiredService<MainWindowViewModel>();

            // A ReactiveCommand's Execute does nothing until subscribed; RunJobs then processes
            // the navigation that was posted to the UI thread.
            main.GoToSettingsCommand.Execute(ESettingsParameters.FiscalDevice).Subscribe();
            Dispatcher.UIThread.RunJobs();

            var settings = Assert.IsType<SettingsViewModel>(main.Content.DataContext);
            Assert.Contains(ESettingsParameters.License, settings.SelectedSection.SectionType);
        }
    }
}
