/*
 * Supplies display templates for the device settings view, each building a TextBlock that shows
 * either the whole item or its Key property. The templates are static, so all instances of the
 * view share them, and they hold no per-view state.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;

namespace AxisUnoUI.Views.Settings;

/// <summary>
/// Device settings view.
/// </summary>
public partial class DeviceSettingsView : UserControl
{
    /// <summary>
    /// Both lambda arguments are discarded, so the item reaches the TextBlock only through its
    /// inherited DataContext; the empty-path Binding shows that whole item as text.
    /// </summary>
    private static readonly FuncDataTemplate<object> FirstItemTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding()
        });

    private static readonly FuncDataTemplate<object> SecondItemTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding()
        });

    /// <summary>
    /// Text binds to the item's Key property in two-way mode, so changes to Text are written back
    /// to Key and changes to Key refresh the text.
    /// </summary>
    private static readonly FuncDataTemplate<object> FirstKeyTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("Key") { Mode = BindingMode.TwoWay }
        });

    private static readonly FuncDataTemplate<object> SecondKeyTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("Key") { Mode = BindingMode.TwoWay }
        });

    /// <summary>
    /// Each use of this template creates a new TextBlock bound to the whole item, the same way as
    /// the first template.
    /// </summary>
    private static readonly FuncDataTemplate<object> ThirdItemTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding()
        });

    private static readonly FuncDataTemplate<object> FourthItemTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding()
        });

    private static readonly FuncDataTemplate<object> FifthItemTemplate =
        new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding()
        });
}
