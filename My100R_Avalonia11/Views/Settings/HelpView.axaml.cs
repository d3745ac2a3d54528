/*
 * Avalonia control that loads its XAML markup, then binds to a HelpViewModel resolved from the
 * Splat service locator.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Infrastructure.Extensions;
using My100R_Avalonia11.ViewModels.Settings;
using Splat;

namespace My100R_Avalonia11.Views.Settings;

public class HelpView : UserControl
{
    public HelpView()
    {
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<HelpViewModel>();
    }
    /// <summary>
    /// Passing false skips AvaloniaXamlLoader, so the control gets none of its XAML-defined
    /// content.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
