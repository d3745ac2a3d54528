/*
 * Avalonia user control that loads its XAML layout, then takes a HelpViewModel from the Splat
 * service locator as its data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Infrastructure.Extensions;
using Splat;
using AxisUnoUI.ViewModels.Settings;

namespace AxisUnoUI.Views.Settings;

public partial class HelpView : UserControl
{
    public HelpView()
    {
        InitializeComponent();
        // The view model is assigned after the layout is loaded, so the loaded bindings resolve
        // against it.
        DataContext = Locator.Current.GetRequiredService<HelpViewModel>();
    }

    /// <summary>
    /// Loads the layout of this control.
    /// </summary>
    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
