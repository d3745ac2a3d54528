/*
 * Code-behind of the document appearance settings control: it loads the XAML layout first, then
 * sets the view model resolved from the Splat locator as the data context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Infrastructure.Extensions;
using AxisUnoUI.ViewModels.Settings;
using Splat;

namespace AxisUnoUI.Views.Settings;

public partial class DocumentAppearanceSettingsView : UserControl
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public DocumentAppearanceSettingsView()
    {
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<DocumentAppearanceSettingsViewModel>();
    }

    /// <summary>
    /// Loads the layout of this control.
    /// </summary>
    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
