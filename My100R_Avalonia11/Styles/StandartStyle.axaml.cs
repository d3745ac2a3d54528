/*
 * Builds the control template for a DataGrid in code rather than markup. A root Border takes its
 * background, border and corner radius from the templated DataGrid and holds a 3-column by 4-row
 * Grid. The Grid holds the corner header, the column headers, the rows, the scrollbars and a
 * disabled overlay. Each named part is registered in the supplied name scope so it can be found by
 * its PART_ name once the template is applied. The two small helpers at the end supply the
 * corner-header templates from StandartStyleTemplates.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Input.GestureRecognizers;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;

namespace My100R_Avalonia11.Styles;

public partial class StandartStyle : Avalonia.Styling.Styles
{
    /// <summary>
    /// Column widths are Auto, Star, Auto and row heights are Auto, Star, Auto, Auto. Row 0 holds
    /// the headers, row 1 the rows and row 2 the horizontal scrollbar. Column 2 holds the vertical
    /// scrollbar. The rows presenter spans rows 1–2 and all three columns, so rows extend under
    /// both scrollbars.
    /// </summary>
    public Control BuildDataGridTemplate(DataGrid dataGrid, INameScope scope)
    {
        // One template instance serves two places: the corner header's Template property and the
        // Grid resource under "TopLeftHeaderTemplate". Both therefore refer to the same object.
        var topLeftHeaderTemplate = new FuncControlTemplate<DataGridColumnHeader>(BuildTopLeftHeaderContent);

        // RegisterInNameScope hands back the control it registers, so the whole initializer chain
        // evaluates to this root Border. The four TemplateBindings make the Border follow the
        // DataGrid's Background, BorderBrush, BorderThickness and CornerRadius properties. If they
        // were removed, setting those properties on the DataGrid would have no visible effect.
        var _ = new Border()
        {
            Name = "DataGridBorder",
            [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty)
                .ProvideValue(),
            [!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty)
                .ProvideValue(),
            [!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty)
                .ProvideValue(),
            [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty)
                .ProvideValue(),

            Child = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(new GridLength(0d, GridUnitType.Auto)),
                    new ColumnDefinition(new GridLength(1d, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0d, GridUnitType.Auto)),
                },
                RowDefinitions = new RowDefinitions
                {
                    new RowDefinition(new GridLength(0d, GridUnitType.Auto)),
                    new RowDefinition(new GridLength(1d, GridUnitType.Star)),
                    new RowDefinition(new GridLength(0d, GridUnitType.Auto)),
                    new RowDefinition(new GridLength(0d, GridUnitType.Auto)),
                },

                Resources =
                {
                    ["TopLeftHeaderTemplate"] = topLeftHeaderTemplate,
                    ["TopRightHeaderTemplate"] = BuildTopRightHeaderTemplate()
                },

                Children =
                {
                    new DataGridColumnHeader()
                    {
                        // No Grid position is set here, so the corner header sits in column 0, row
                        // 0. The header presenter beside it spans columns 1–2, which lets the
                        // headers reach over the vertical scrollbar's column. The separator after
                        // it spans all three columns of row 0. It is bottom-aligned with a height
                        // of 1, so it draws a one-pixel line under the header row.
                        Name = "PART_TopLeftCornerHeader",
                        [TemplatedControl.TemplateProperty] = topLeftHeaderTemplate
                    }.RegisterInNameScope(scope),
                    new DataGridColumnHeadersPresenter
                    {
                        Name = "PART_ColumnHeadersPresenter",
                        [Grid.ColumnProperty] = 1,
                        [Grid.ColumnSpanProperty] = 2
                    }.RegisterInNameScope(scope),
                    new Rectangle()
                    {
                        Name = "PART_ColumnHeadersAndRowsSeparator",
                        [Grid.ColumnSpanProperty] = 3,
                        [Layoutable.VerticalAlignmentProperty] = VerticalAlignment.Bottom,
                        [Layoutable.HeightProperty] = 1d,
                        [!Shape.FillProperty] =
                            new DynamicResourceExtension("DataGridGridLinesBrush")
                    }.RegisterInNameScope(scope),
                    new DataGridRowsPresenter
                    {
                        Name = "PART_RowsPresenter",
                        [Grid.RowProperty] = 1,
                        [Grid.RowSpanProperty] = 2,
                        [Grid.ColumnSpanProperty] = 3,
                        GestureRecognizers =
                        {
                            new ScrollGestureRecognizer()
                            {
                                // Both directions are enabled so that pan and scroll gestures on
                                // the rows presenter can move content horizontally as well as
                                // vertically.
                                CanHorizontallyScroll = true,
                                CanVerticallyScroll = true
                            }
                        }
                    }.RegisterInNameScope(scope),
                    new Rectangle()
                    {
                        Name = "PART_BottomRightCorner",
                        [Grid.ColumnProperty] = 2,
                        [Grid.RowProperty] = 2,
                        [!Shape.FillProperty] =
                            new DynamicResourceExtension("DataGridScrollBarsSeparatorBackground")
                    }.RegisterInNameScope(scope),
                    new ScrollBar()
                    {
                        Name = "PART_VerticalScrollbar",
                        [Grid.ColumnProperty] = 2,
                        [Grid.RowProperty] = 1,
                        [ScrollBar.OrientationProperty] = Orientation.Vertical,
                        [!Layoutable.WidthProperty] =
                            new DynamicResourceExtension("ScrollBarSize")
                    }.RegisterInNameScope(scope),
                    new Grid()
                    {
                        [Grid.ColumnProperty] = 1,
                        [Grid.RowProperty] = 2,
                        ColumnDefinitions = new ColumnDefinitions
                        {
                            new ColumnDefinition(new GridLength(0d, GridUnitType.Auto)),
                            new ColumnDefinition(new GridLength(1d, GridUnitType.Star)),
                        },

                        Children =
                        {
                            new Rectangle()
                            {
                                // The spacer fills the Auto column of the inner grid, so any width
                                // it is given pushes the horizontal scrollbar to the right. For
                                // example, a 100-pixel spacer makes the scrollbar begin 100 pixels
                                // into the outer column 1. The overlay that follows is the last
                                // child, so it is drawn above everything else. Its visibility is
                                // bound to the negation of IsEnabled on the nearest DataGrid
                                // ancestor, so it appears only when that grid is disabled. Because
                                // it is not hit-test visible, it never takes pointer input.
                                Name = "PART_FrozenColumnScrollBarSpacer"
                            }.RegisterInNameScope(scope),
                            new ScrollBar()
                            {
                                Name = "PART_HorizontalScrollbar",
                                [Grid.ColumnProperty] = 1,
                                [ScrollBar.OrientationProperty] = Orientation.Horizontal,
                                [!Layoutable.HeightProperty] =
                                    new DynamicResourceExtension("ScrollBarSize")
                            }.RegisterInNameScope(scope)
                        }
                    },

                    new Border
                    {
                        Name = "PART_DisabledVisualElement",
                        [Grid.ColumnSpanProperty] = 3,
                        [Grid.RowSpanProperty] = 4,
                        [!Border.BackgroundProperty] =
                            new DynamicResourceExtension("DataGridDisabledVisualElementBackground"),
                        [!Border.IsVisibleProperty] =
                            new Binding("!IsEnabled")
                            {
                                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                                {
                                    AncestorType = typeof(DataGrid)
                                }
                            },
                        [Border.CornerRadiusProperty] = new CornerRadius(2d),
                        [InputElement.IsHitTestVisibleProperty] = false,
                        [Layoutable.HorizontalAlignmentProperty] = HorizontalAlignment.Stretch,
                        [Layoutable.VerticalAlignmentProperty] = VerticalAlignment.Stretch
                    }.RegisterInNameScope(scope)
                }
            }
        }.RegisterInNameScope(scope);
        // The caller receives the fully built root Border as the template's visual root.
        return _;
    }
    /// <summary>
    /// Content of the top-left corner header (see <see cref="StandartStyleTemplates.BuildTopLeftCornerHeader"/>).
    /// </summary>
    private Control BuildTopLeftHeaderContent(DataGridColumnHeader header, INameScope scope) =>
        StandartStyleTemplates.BuildTopLeftCornerHeader(scope);

    /// <summary>
    /// Template of the top-right corner header (see <see cref="StandartStyleTemplates.CreateColumnHeaderTemplate"/>).
    /// </summary>
    private IControlTemplate BuildTopRightHeaderTemplate() => StandartStyleTemplates.CreateColumnHeaderTemplate();
}
