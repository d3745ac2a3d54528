/*
 * Settings user control that loads its XAML markup, then gets its SettingsViewModel data context
 * from the Splat service locator.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using Infrastructure.Extensions;
using My100R_Avalonia11.ViewModels;
using Splat;

namespace My100R_Avalonia11.Views;
public partial class SettingsView : UserControl
{
    public SettingsView()
    {
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<SettingsViewModel>();
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
