/*
 * Builds in code the close-button image and the item templates PrintView uses for page previews,
 * printers, options and sorting modes. Each template builds a new control tree per item. Named
 * parts are passed to RegisterInNameScope with the template's scope. The option and sorting
 * templates share one static converter that turns the item's ImagePath into a bitmap.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Converters;
using System;

namespace AvaloniaControls11.Controls.PrintForm;

public partial class PrintView : UserControl
{
    /// <summary>
    /// One converter instance is shared by the option and sorting templates for their ImagePath
    /// bindings.
    /// </summary>
    private static readonly IValueConverter BitmapAsset = new BitmapAssetValueConverter();

    private static Image CreateCloseIcon()
    {
        // Each call opens the asset and builds a new Bitmap, so every icon gets its own image.
        // Uniform stretch keeps the aspect ratio inside the 20 by 20 box.
        return new Image
        {
            Source = new Bitmap(AssetLoader.Open(new Uri("avares://AvaloniaControls11/Assets/close.png"))),
            Width = 20,
            Height = 20,
            Stretch = Stretch.Uniform
        };
    }

    private static readonly FuncDataTemplate<object> PageTemplate = new FuncDataTemplate<object>((_, scope) =>
        new Border
        {
            Name = "PART_PageContainer",
            Child = new Image
            {
                [!Image.SourceProperty] = new Binding(),
                Stretch = Stretch.Uniform
            }
        }.RegisterInNameScope(scope));

    private static readonly FuncDataTemplate<object> PrinterTemplate = new FuncDataTemplate<object>((_, scope) =>
    {
        // No source is set here, so this image stays empty until something else fills the named
        // part.
        var icon = new Image { Name = "PART_PrinterIcon" }.RegisterInNameScope(scope);
        Grid.SetColumn(icon, 0);

        var text = new TextBlock { [!TextBlock.TextProperty] = new Binding() };
        Grid.SetColumn(text, 1);

        // The Auto column sizes to the icon and the star column gives the text the rest of the
        // width.
        return new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*"),
            Children = { icon, text }
        };
    });

    /// <summary>
    /// The scope is ignored because nothing in this template is named.
    /// </summary>
    private static readonly FuncDataTemplate<object> OptionTemplate = new FuncDataTemplate<object>((_, _) =>
    {
        var icon = new Image { [!Image.SourceProperty] = new Binding("ImagePath") { Converter = BitmapAsset } };
        Grid.SetColumn(icon, 0);

        var caption = new AxisTextBlock { [!AxisTextBlock.LocalizeTextKeyProperty] = new Binding("LocalizeKey") };
        Grid.SetColumn(caption, 1);

        return new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*"),
            Children = { icon, caption }
        };
    });

    private static readonly FuncDataTemplate<object> SortingModeTemplate = new FuncDataTemplate<object>((_, scope) =>
    {
        var icon = new Image { [!Image.SourceProperty] = new Binding("ImagePath") { Converter = BitmapAsset } };
        Grid.SetColumn(icon, 0);
        Grid.SetRow(icon, 0);
        // The icon spans both rows so it sits beside the caption and the example line.
        Grid.SetRowSpan(icon, 2);

        var caption = new AxisTextBlock { [!AxisTextBlock.LocalizeTextKeyProperty] = new Binding("LocalizeKey") };
        Grid.SetColumn(caption, 1);
        Grid.SetRow(caption, 0);

        var example = new TextBlock
        {
            Name = "PART_SortingModeExample",
            [!TextBlock.TextProperty] = new Binding("AdditionalData")
        }.RegisterInNameScope(scope);
        Grid.SetColumn(example, 1);
        Grid.SetRow(example, 1);

        return new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*"),
            RowDefinitions = new RowDefinitions("Auto,Auto"),
            Children = { icon, caption, example }
        };
    });
}
