/*
 * Avalonia user control that loads its XAML markup and takes its settings view model from Splat's
 * service locator as its data context.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using Infrastructure.Extensions;
using My100R_Avalonia11.ViewModels.Settings;
using Splat;

namespace My100R_Avalonia11.Views.Settings;

// ReSharper disable RedundantExtendsListEntry
public partial class DocumentAppearanceSettingsView : UserControl
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public DocumentAppearanceSettingsView()
    {
        InitializeComponent();
        // The view model is resolved from the current locator rather than created here, so its
        // registration decides which instance the view gets.
        DataContext = Locator.Current.GetRequiredService<DocumentAppearanceSettingsViewModel>();
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
