/*
 * Builds in code the visual trees for a DataGrid's top-left corner header, its column headers and
 * its main content area, plus a back-arrow image. Each builder takes the template's INameScope and
 * registers its named parts there, so the grid can find them by name. Layout values are set at
 * Template priority, so they act as template defaults that a local value can still override. The
 * border and line colors follow the grid-lines brush resource dynamically, so a resource change
 * reaches them.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input.GestureRecognizers;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Styling;

namespace My100R_Avalonia11.Styles
{
    // Layout parts of Styles/StandartStyle.axaml
    internal static class StandartStyleTemplates
    {
        /// <summary>
        /// The corner's border and its bottom line both look up this key, so the two always match.
        /// </summary>
        private const string GridLinesBrushKey = "DataGridGridLinesBrush";
        private const string BackArrowIconUri = "avares://My100R_Avalonia11/Assets/Icons/arrow_back.png";

        /// <summary>
        /// There are two equal star rows and an Auto row. The border and the line each span the
        /// first two rows, and nothing is placed in the Auto row, so that row takes no height.
        /// </summary>
        public static Grid BuildTopLeftCornerHeader(INameScope nameScope)
        {
            var root = new Grid { Name = "TopLeftHeaderRoot" };
            nameScope.Register("TopLeftHeaderRoot", root);
            // The value is ARGB, so the FF alpha makes this an opaque light gray.
            root.SetValue(Panel.BackgroundProperty, new ImmutableSolidColorBrush(0xFFE8E8E8), BindingPriority.Template);
            root.RowDefinitions = new RowDefinitions
            {
                new RowDefinition(1, GridUnitType.Star),
                new RowDefinition(1, GridUnitType.Star),
                new RowDefinition(0, GridUnitType.Auto)
            };

            var border = new Border();
            root.Children.Add(border);
            border.SetValue(Grid.RowSpanProperty, 2, BindingPriority.Template);
            // Only the right edge gets a 1-pixel border, which separates the corner from the
            // column headers beside it.
            border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 0), BindingPriority.Template);
            border.Bind(Border.BorderBrushProperty, new DynamicResourceExtension(GridLinesBrushKey));

            var bottomLine = new Rectangle();
            root.Children.Add(bottomLine);
            bottomLine.SetValue(Grid.RowSpanProperty, 2, BindingPriority.Template);
            // With Height 1 and bottom alignment, the rectangle draws a 1-pixel horizontal line
            // along the bottom of the two spanned rows, colored by its Fill.
            bottomLine.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
            bottomLine.SetValue(Shape.StrokeThicknessProperty, 1d, BindingPriority.Template);
            bottomLine.SetValue(Layoutable.HeightProperty, 1d, BindingPriority.Template);
            bottomLine.Bind(Shape.FillProperty, new DynamicResourceExtension(GridLinesBrushKey));

            return root;
        }

        /// <summary>
        /// The lambda runs once for each header, so every header gets its own Grid. The tree holds
        /// only the named RootElement and has no presenter for the header's content.
        /// </summary>
        public static IControlTemplate CreateColumnHeaderTemplate()
        {
            return new FuncControlTemplate<DataGridColumnHeader>((header, nameScope) =>
            {
                var root = new Grid { Name = "RootElement" };
                nameScope.Register("RootElement", root);
                return root;
            });
        }

        /// <summary>
        /// Row 0 is Auto, so the column headers take only the height they need, and row 1 gives the
        /// rest of the height to the rows.
        /// </summary>
        public static Grid BuildDataGridContent(INameScope nameScope)
        {
            var root = new Grid
            {
                RowDefinitions = new RowDefinitions
                {
                    new RowDefinition(0, GridUnitType.Auto),
                    new RowDefinition(1, GridUnitType.Star)
                }
            };

            var columnHeaders = new DataGridColumnHeadersPresenter();
            root.Children.Add(columnHeaders);
            columnHeaders.Name = "PART_ColumnHeadersPresenter";
            // The DataGrid looks up its PART_ parts by name, so the name set above and the
            // registered name must stay identical.
            nameScope.Register("PART_ColumnHeadersPresenter", columnHeaders);
            columnHeaders.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
            // Styles added to the presenter reach only its descendants. Headers get a white
            // background, no padding and no separators, and they stretch to the full column width.
            columnHeaders.Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFFFFFFF)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0)),
                    new Setter(DataGridColumnHeader.AreSeparatorsVisibleProperty, false),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch)
                }
            });
            // Because the TextBlock is stretched and its text is centered, header text is centered
            // across the whole column rather than sized to the text.
            columnHeaders.Styles.Add(new Style(x => x.OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFF000000)),
                    new Setter(TextBlock.FontSizeProperty, 10d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.Bold),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 0)),
                    new Setter(TextBlock.PaddingProperty, new Thickness(0, 0, 0, 0)),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                    new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center)
                }
            });

            var rows = new DataGridRowsPresenter();
            root.Children.Add(rows);
            rows.Name = "PART_RowsPresenter";
            nameScope.Register("PART_RowsPresenter", rows);
            rows.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            // Cell text in the rows is set to size 10 and aligned left, unlike the centered bold
            // header text.
            rows.Styles.Add(new Style(x => x.OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 10d),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left)
                }
            });
            // This lets touch or pen drags scroll the rows in both directions.
            rows.GestureRecognizers.Add(new ScrollGestureRecognizer
            {
                CanHorizontallyScroll = true,
                CanVerticallyScroll = true
            });

            return root;
        }

        /// <summary>
        /// The returned Image is 35 high, and Uniform keeps the aspect ratio, so a 48×48 bitmap is
        /// shown at 35×35.
        /// </summary>
        public static Image BuildBackArrowIcon()
        {
            // Each call decodes a new bitmap through the asset loader, so this needs a running
            // Avalonia application.
            return new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri(BackArrowIconUri))),
                Height = 35,
                Stretch = Stretch.Uniform
            };
        }
    }
}
