/*
 * Headless start-up tests that build the real main window and resolve the navigation service and
 * main view model from the Locator. They pin the menu and hot-key counts and the first content.
 * They check that every menu entry's view-model path resolves to a view, and that picking the sale
 * entry without a licence ends on settings instead.
 */
using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using AxisInfrastructure.Interfaces;
using Infrastructure.Extensions;
using Infrastructure.Services.Navigation;
using My100R_Avalonia11.ViewModels;
using My100R_Avalonia11.Views;
using Splat;
using Xunit;

namespace My100R_Avalonia11.Tests
{
    public class StartTests
    {
        [AvaloniaFact]
        public void Start_BuildsMainWindowWithMenuAndHotKeys()
        {
            // The window is built with no command-line arguments and shown, then the dispatcher is
            // drained so that its start-up work runs before the view model is inspected.
            var window = new MainWindow(Array.Empty<string>());
            window.Show();
            Dispatcher.UIThread.RunJobs();

            var viewModel = Assert.IsType<MainWindowViewModel>(window.DataContext);
            // Both counts are fixed at 10, so adding or removing a menu entry or hot key means
            // updating these asserts together.
            Assert.Equal(10, viewModel.MenuItems.Count);
            Assert.Equal(10, window.KeyBindings.Count);
            Assert.IsType<WelcomeView>(viewModel.Content);
        }

        [AvaloniaFact]
        public void FirstStartWindow_ClosedWithoutConfirming_LetsTheStartGoOn()
        {
            // The result of ShowDialog is checked right after Close without awaiting, so closing
            // the first-start window alone has to complete it.
            var localization = new LocalizationView();
            var answer = localization.ShowDialog();
            localization.Close();

            Assert.True(answer.IsCompleted);
        }

        [AvaloniaFact]
        public void EachMenuEntry_OpensItsViewThroughTheViewLocator()
        {
            var navigation = Locator.Current.GetRequiredService<IAvaloniaNavigationService>();
            var menu = Locator.Current.GetRequiredService<MainWindowViewModel>().MenuItems;

            // The menu comes from the Locator's MainWindowViewModel, not from the window built in
            // the first test.
            foreach (IMainMenuItem item in menu)
            {
                Control view = navigation.NavigateTo(item.ViewModelPath);
                Assert.Equal(item.ViewModelPath.Replace("ViewModel", "View"), view.GetType().FullName);

                var host = new Window { Content = view };
                host.Show();
                Dispatcher.UIThread.RunJobs();
                host.Close();
            }
        }

        [AvaloniaFact]
        public void MenuEntry_WithoutLicence_OpensSettings()
        {
            var viewModel = Locator.Current.GetRequiredService<MainWindowViewModel>();
            // First throws InvalidOperationException if no menu entry points at SaleViewModel.
            IMainMenuItem sale = viewModel.MenuItems.First(m => m.ViewModelPath == typeof(ViewModels.Operations.SaleViewModel).FullName);

            viewModel.MainMenuItemPressedCommand.Execute(sale).Subscribe();
            Dispatcher.UIThread.RunJobs();

            // The last active operation is settings rather than the sale, showing the licence
            // check redirected the menu press.
            Assert.Equal(typeof(SettingsViewModel).FullName, viewModel.ActiveOperations.Last().ViewModelPath);
        }
    }
}
