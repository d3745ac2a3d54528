/*
 * Code-behind of the settings screen: it loads its XAML layout, then uses the settings view model
 * resolved from the Splat locator as its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Infrastructure.Extensions;
using AxisUnoUI.ViewModels;
using Splat;

namespace AxisUnoUI.Views;
public partial class SettingsView : UserControl
{
    public SettingsView()
    {
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<SettingsViewModel>();
    }

    /// <summary>
    /// Loads the layout of this control.
    /// </summary>
    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
