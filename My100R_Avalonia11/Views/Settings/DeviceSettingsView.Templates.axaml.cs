/*
 * Supplies the list item templates for the device settings view as a fixed static array of seven
 * text templates, each building a fresh TextBlock per item. Five show the item itself and two show
 * its Key, so each entry's position decides which list gets which kind of text.
 */
using System.Timers;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using Microsoft.EntityFrameworkCore.Update;
using Splat;

namespace My100R_Avalonia11.Views.Settings;

/// <summary>
/// Вид сцены с настройками оборудования
/// </summary>
public partial class DeviceSettingsView : UserControl
{
    /// <summary>
    /// Шаблоны элементов списков, в порядке их объявления в разметке
    /// </summary>
    private static readonly IDataTemplate[] TextTemplates =
    {
        new FuncDataTemplate<object>(BuildValueText),
        new FuncDataTemplate<object>(BuildValueText),
        new FuncDataTemplate<object>(BuildKeyText),
        new FuncDataTemplate<object>(BuildKeyText),
        new FuncDataTemplate<object>(BuildValueText),
        new FuncDataTemplate<object>(BuildValueText),
        new FuncDataTemplate<object>(BuildValueText),
    };

    /// <summary>
    /// An empty-path Binding binds Text to the item's data context, which is the item itself; the
    /// value and scope arguments are not used.
    /// </summary>
    private static Control BuildValueText(object? value, INameScope scope) =>
        new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding()
        };

    /// <summary>
    /// Binds Text to the item's Key property two-way, so a new Text value is pushed back to Key.
    /// </summary>
    private static Control BuildKeyText(object? value, INameScope scope) =>
        new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("Key") { Mode = BindingMode.TwoWay }
        };
}
