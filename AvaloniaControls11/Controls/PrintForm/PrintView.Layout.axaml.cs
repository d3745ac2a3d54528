/*
 * Builds the whole print preview view in code rather than from markup. The layout is a title bar
 * with a close button, then a scrollable column of page previews with a zoom slider and page
 * counter, then a side panel of print settings ending in a print button. BuildLayout creates each
 * control, binds it to property paths on the view's DataContext, and gives named controls PART_
 * names through a local name scope. AddStyles, which BuildLayout calls first, adds styles that
 * match those PART_ names, so a control's name and its style selector must agree or the style
 * silently does nothing.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Avalonia.Xaml.Interactivity;
using AvaloniaControls11.Behaviour;
using AvaloniaControls11.Extensions;
using Telbebex.CommonLibrary;
using AvaloniaControls11.Controls.Extensions;
using Avalonia.Layout;

namespace AvaloniaControls11.Controls.PrintForm
{
    public partial class PrintView : UserControl
    {
        int pointerPressOrWheelSelectionChanged = 0;

        /// <summary>
        /// Names of the six settings combo boxes. The four list styles in AddStyles expand this
        /// array into one selector per name: for the box itself, its images, its text blocks and
        /// its popup. A combo box made by CreateParameterList gets those styles only if its name
        /// appears here. BuildLayout uses exactly these six names as literals.
        /// </summary>
        private static readonly string[] ParameterListNames =
        {
            "PART_PrintersList",
            "PART_PrintModeList",
            "PART_SortingModes",
            "PART_PageOrientations",
            "PART_PageFormats",
            "PART_DocumentVersions",
        };

        private static Bitmap LoadBitmap(string path)
        {
            return new Bitmap(AssetLoader.Open(new Uri("avares://AvaloniaControls11" + path)));
        }

        /// <summary>
        /// Every style is added to this control's own Styles and matches descendants by type plus
        /// PART_ name. Colours are ARGB uint literals: 0xFF20859B is opaque, while the 0x00FFFFFF
        /// used on the close button has alpha 0 and is fully transparent.
        /// </summary>
        private void AddStyles()
        {
            Styles.Add(new Style(x => x.OfType<Border>().Name("PART_TitleContainer"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0xFF20859B)),
                    new Setter(Layoutable.MaxHeightProperty, 40d),
                }
            });

            // The close button has a transparent background and border with no corner rounding, so
            // only its icon shows. Its Content is set from a FuncTemplate, so each matching button
            // gets its own icon built by CreateCloseIcon instead of sharing one control instance.
            Styles.Add(new Style(x => x.OfType<Button>().Name("PART_CloseView"))
            {
                Setters =
                {
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(0)),
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF)),
                    new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0x00FFFFFF)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(5)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(4)),
                    new Setter(ContentControl.ContentProperty, new FuncTemplate<IControl>(CreateCloseIcon)),
                }
            });

            // The horizontal scrollbar appears only when the pages list, whose width is bound to
            // PageWidth, is wider than the viewport.
            Styles.Add(new Style(x => x.OfType<ScrollViewer>().Name("PART_PagesContainer"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFFFFFFF)),
                    new Setter(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto),
                }
            });

            // Grey one-pixel border, white fill, 10 padding and 30 margin, so each page preview
            // looks like a separate sheet on the white background.
            Styles.Add(new Style(x => x.OfType<Border>().Name("PART_PageContainer"))
            {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0xFFCECECE)),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                    new Setter(Border.CornerRadiusProperty, new CornerRadius(0)),
                    new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0xFFFFFFFF)),
                    new Setter(Decorator.PaddingProperty, new Thickness(10)),
                    new Setter(Layoutable.MarginProperty, new Thickness(30)),
                }
            });

            // Highlights the item container under PART_PagesList that carries the "selected"
            // class. That is the same class name the selected-page behaviour is given in
            // BuildLayout, so the two strings must stay equal.
            Styles.Add(new Style(x => x.OfType<ItemsControl>().Name("PART_PagesList").Descendant().OfType<ContentPresenter>().Class("selected"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0xFFE0E0E0)),
                }
            });

            // Keeps the zoom row centred under the preview, with 50 units of space on the left and
            // right.
            Styles.Add(new Style(x => x.OfType<Grid>().Name("PART_ScalesContainer"))
            {
                Setters =
                {
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(Layoutable.MarginProperty, new Thickness(50, 0, 50, 0)),
                }
            });

            Styles.Add(new Style(x => x.OfType<StackPanel>().Name("PART_PagesInfoContainer"))
            {
                Setters =
                {
                    new Setter(StackPanel.OrientationProperty, Orientation.Horizontal),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });

            // Caps the settings column at 330 wide. Its grid column is Auto, so without this cap
            // the widest combo box item would widen the column.
            Styles.Add(new Style(x => x.OfType<ScrollViewer>().Name("PART_PrintParametersContainer"))
            {
                Setters =
                {
                    new Setter(Layoutable.MaxWidthProperty, 330d),
                    new Setter(Layoutable.MarginProperty, new Thickness(20, 10, 20, 10)),
                }
            });

            // The four text blocks share a row or line with taller controls, so they are centred
            // vertically to line up with them.
            Styles.Add(new Style(x => Selectors.Or(
                x.OfType<TextBlock>().Name("PART_ScaleValue"),
                x.OfType<TextBlock>().Name("PART_PercentIcon"),
                x.OfType<TextBlock>().Name("PART_CountOfCopiesLabel"),
                x.OfType<TextBlock>().Name("PART_PagesToPrintLabel")))
            {
                Setters =
                {
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });

            // The zoom range is 50 to 200. The value is shown in PART_ScaleValue, followed by a
            // separate "%" text block.
            Styles.Add(new Style(x => x.OfType<Slider>().Name("PART_ScaleSlider"))
            {
                Setters =
                {
                    new Setter(RangeBase.MinimumProperty, 50d),
                    new Setter(RangeBase.MaximumProperty, 200d),
                    new Setter(Layoutable.WidthProperty, 300d),
                    new Setter(Layoutable.MarginProperty, new Thickness(10, 0, 10, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });

            // Copies are limited to 1 through 5 in steps of 1. The m suffix is needed because
            // NumericUpDown's Minimum, Maximum and Increment are decimal properties.
            Styles.Add(new Style(x => x.OfType<NumericUpDown>().Name("PART_CountOfCopiesValue"))
            {
                Setters =
                {
                    new Setter(NumericUpDown.MinimumProperty, 1m),
                    new Setter(NumericUpDown.MaximumProperty, 5m),
                    new Setter(NumericUpDown.IncrementProperty, 1m),
                    new Setter(Layoutable.WidthProperty, 100d),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(Layoutable.MarginProperty, new Thickness(5, 0, 10, 0)),
                }
            });

            // The PDF icon bitmap is loaded once, when this style is built, and shared by the
            // setter.
            Styles.Add(new Style(x => x.OfType<Image>().Name("PART_PDFIcon"))
            {
                Setters =
                {
                    new Setter(Image.SourceProperty, LoadBitmap("/Assets/PrintForm/pdfIcon.png")),
                    new Setter(Image.StretchProperty, Stretch.Uniform),
                    new Setter(Layoutable.HeightProperty, 30d),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(Layoutable.MarginProperty, new Thickness(5)),
                }
            });

            // Export and print buttons share one look: dark fill, white text, 5-unit rounded
            // corners. They stretch horizontally but stay between 120 and 220 wide.
            Styles.Add(new Style(x => Selectors.Or(
                x.OfType<Button>().Name("PART_ExportDocumentButton"),
                x.OfType<Button>().Name("PART_PrintDocumentButton")))
            {
                Setters =
                {
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(Layoutable.MaxWidthProperty, 220d),
                    new Setter(Layoutable.MinWidthProperty, 120d),
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFF292458)),
                    new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF292458)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(5)),
                    new Setter(Layoutable.MarginProperty, new Thickness(3)),
                    new Setter(TemplatedControl.FontSizeProperty, 16d),
                    new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(0xFFFFFFFF)),
                    new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center),
                }
            });

            // While the pointer is over either button, this targets the ContentPresenter inside
            // the button's template rather than the button itself. It reverses the colours of the
            // base style (white fill, dark text) and shows a hand cursor. The selector depends on
            // the template naming its presenter PART_ContentPresenter.
            Styles.Add(new Style(x => Selectors.Or(
                x.OfType<Button>().Name("PART_ExportDocumentButton").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                x.OfType<Button>().Name("PART_PrintDocumentButton").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter")))
            {
                Setters =
                {
                    new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
                    new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0xFFFFFFFF)),
                    new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFF292458)),
                }
            });

            // Section headers above the printer list and the settings list.
            Styles.Add(new Style(x => Selectors.Or(
                x.OfType<TextBlock>().Name("PART_PrinterLabel"),
                x.OfType<TextBlock>().Name("PART_PrintModeLabel")))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 16d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.Bold),
                    new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFF1B7E83)),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 10, 0, 10)),
                }
            });

            // Each name in ParameterListNames becomes one selector, joined with Or. All six
            // settings lists get 50 height, stretch to the column width and have 5 units below
            // them.
            Styles.Add(new Style(x => Selectors.Or(ParameterListNames.Select(name => x.OfType<ComboBox>().Name(name)).ToList()))
            {
                Setters =
                {
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                    new Setter(Layoutable.HeightProperty, 50d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(5)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 5)),
                }
            });

            // Sizes any Image inside an item template of the settings lists to 40 by 35, scaled
            // uniformly.
            Styles.Add(new Style(x => Selectors.Or(ParameterListNames.Select(name => x.OfType<ComboBox>().Name(name).Descendant().OfType<Image>()).ToList()))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 40d),
                    new Setter(Layoutable.HeightProperty, 35d),
                    new Setter(Image.StretchProperty, Stretch.Uniform),
                    new Setter(Layoutable.MarginProperty, new Thickness(5)),
                }
            });

            // Item text in the settings lists is 14 pt black and is cut off with an ellipsis when
            // it would overflow the 330-wide column.
            Styles.Add(new Style(x => Selectors.Or(ParameterListNames.Select(name => x.OfType<ComboBox>().Name(name).Descendant().OfType<TextBlock>()).ToList()))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFF000000)),
                    new Setter(TextBlock.FontSizeProperty, 14d),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });

            // The drop-down popup's width is bound to the Bounds.Width of the nearest ComboBox
            // ancestor, so the list opens exactly as wide as its box. Its height is capped at 250,
            // and longer lists scroll.
            Styles.Add(new Style(x => Selectors.Or(ParameterListNames.Select(name => x.OfType<ComboBox>().Name(name).Descendant().OfType<Popup>()).ToList()))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, new Binding("Bounds.Width")
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ComboBox) }
                    }),
                    new Setter(Layoutable.MaxHeightProperty, 250d),
                }
            });

            Styles.Add(new Style(x => x.OfType<TextBox>().Name("PART_PagesToPrint"))
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Thickness(5)),
                }
            });

            // Same one-time bitmap load as the PDF icon; the style matches any Image named
            // PART_PrinterIcon.
            Styles.Add(new Style(x => x.OfType<Image>().Name("PART_PrinterIcon"))
            {
                Setters =
                {
                    new Setter(Image.SourceProperty, LoadBitmap("/Assets/PrintForm/printerIcon.png")),
                }
            });

            // Secondary example text in grey at 12 pt. These names are not used in BuildLayout, so
            // they can only match elements created by item templates.
            Styles.Add(new Style(x => Selectors.Or(
                x.OfType<TextBlock>().Name("PART_SortingModeExample"),
                x.OfType<TextBlock>().Name("PART_PageFormatExample"),
                x.OfType<TextBlock>().Name("PART_DocumentVersionExample")))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFF808080)),
                    new Setter(TextBlock.FontSizeProperty, 12d),
                }
            });
        }

        /// <summary>
        /// Creates the control tree and assigns it to Content. It must run once per view instance.
        /// A second run would call AddStyles again, duplicating every style, and would build a
        /// second name scope. Bindings without a Source resolve against this view's DataContext,
        /// which is inherited down the tree.
        /// </summary>
        private void BuildLayout()
        {
            // Every named element is registered here, and the scope is attached to the view only
            // after the whole tree is built.
            var nameScope = new NameScope();

            // Setting Name is what lets the PART_ style selectors match. Registering the element
            // lets name lookups through the view's scope find it. Register rejects reuse of an
            // existing name for a different element, so PART_ names must be unique within this
            // method.
            T Named<T>(T element, string name) where T : StyledElement
            {
                element.Name = name;
                nameScope.Register(name, element);
                return element;
            }

            // Shared setup for the six settings lists. The row is an index into parametersGrid.
            // Items flow one way from the view model, and the selection is two-way so that picking
            // an item writes back to the selectedPath property. Example: "Printers" and
            // "SelectedPrinter" for row 2.
            ComboBox CreateParameterList(string name, int row, string itemsPath, string selectedPath)
            {
                var comboBox = Named(new ComboBox(), name);
                Grid.SetRow(comboBox, row);
                comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath) { Mode = BindingMode.OneWay });
                comboBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding(selectedPath) { Mode = BindingMode.TwoWay });
                return comboBox;
            }

            // Styles are added to Styles before any control exists, so every part is styled as
            // soon as it joins the tree. The BitmapAsset converter is registered as a deferred
            // resource, so it is created only on its first lookup.
            Background = new ImmutableSolidColorBrush(0xFFFFFFFF);
            AddStyles();
            ((ResourceDictionary)Resources).AddDeferred("BitmapAsset", _ => new AvaloniaControls11.Converters.BitmapAssetValueConverter());

            // The Auto row holds the title bar and the star row fills the rest of the height.
            var rootGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*") };
            Content = rootGrid;

            var titleContainer = Named(new Border(), "PART_TitleContainer");
            Grid.SetRow(titleContainer, 0);
            var closeView = Named(new Button(), "PART_CloseView");
            // Ctrl+Backspace triggers the same CloseViewCommand as clicking. The tooltip text
            // repeats the gesture string.
            closeView.HotKey = KeyGesture.Parse("Ctrl + Back");
            ToolTip.SetTip(closeView, "Ctrl + Back");
            closeView.Bind(Button.CommandProperty, new Binding("CloseViewCommand"));
            titleContainer.Child = closeView;
            rootGrid.Children.Add(titleContainer);

            // Column 0 holds the preview and takes all remaining width; column 1 holds the
            // settings panel at its own width.
            var printContainer = Named(new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") }, "PART_PrintContainer");
            Grid.SetRow(printContainer, 1);
            rootGrid.Children.Add(printContainer);

            // Row 0 is the scrolling page list and row 1 is the zoom and page-counter bar beneath
            // it.
            var previewGrid = new Grid { RowDefinitions = new RowDefinitions("*,Auto") };
            Grid.SetColumn(previewGrid, 0);
            printContainer.Children.Add(previewGrid);

            var pagesContainer = Named(new ScrollViewer(), "PART_PagesContainer");
            Grid.SetRow(pagesContainer, 0);
            // Scroll changes are handed to PagesScroll_ScrollChanged, a member of this partial
            // class.
            pagesContainer.ScrollChanged += PagesScroll_ScrollChanged;
            previewGrid.Children.Add(pagesContainer);

            var pagesList = Named(new ItemsControl(), "PART_PagesList");
            pagesList.Bind(ItemsControl.ItemsSourceProperty, new Binding("Pages") { Mode = BindingMode.OneWay });
            pagesList.Bind(Layoutable.WidthProperty, new Binding("PageWidth") { Mode = BindingMode.OneWay });
            // Pressing on a page invokes SelectedPageChangedCommand with that page's data context.
            // The second behaviour moves the "selected" class to whichever item the view model
            // reports as SelectedPage. Behaviours have no DataContext of their own, so both bind
            // through this view's DataContext.
            var pointerPressedBehaviour = new PointerPressedInvokeCommandWithDataContextBehaviour();
            pointerPressedBehaviour.Bind(PointerPressedInvokeCommandWithDataContextBehaviour.CommandProperty, new Binding("DataContext.SelectedPageChangedCommand") { Source = this });
            Interaction.GetBehaviors(pagesList).Add(pointerPressedBehaviour);
            var selectedPageBehaviour = new SelectedItemChangedUpdateStyleSelectorBehaviour();
            selectedPageBehaviour.Bind(SelectedItemChangedUpdateStyleSelectorBehaviour.SelectedItemProperty, new Binding("DataContext.SelectedPage") { Source = this });
            selectedPageBehaviour.StyleSelector = "selected";
            Interaction.GetBehaviors(pagesList).Add(selectedPageBehaviour);
            // Each page is rendered by PageTemplate inside the border style named
            // PART_PageContainer.
            pagesList.ItemTemplate = PageTemplate;
            pagesContainer.Content = pagesList;

            // Four Auto columns, in order: the numeric scale, the "%" sign, the slider, and the
            // page counter.
            var scalesContainer = Named(new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,Auto") }, "PART_ScalesContainer");
            Grid.SetRow(scalesContainer, 1);
            previewGrid.Children.Add(scalesContainer);

            var scaleValue = Named(new TextBlock(), "PART_ScaleValue");
            Grid.SetColumn(scaleValue, 0);
            // The label is one-way, while the slider below binds the same Scale two-way. Dragging
            // the slider updates the view model, and the label then follows it.
            scaleValue.Bind(TextBlock.TextProperty, new Binding("Scale") { Mode = BindingMode.OneWay });
            scalesContainer.Children.Add(scaleValue);

            var percentIcon = Named(new TextBlock(), "PART_PercentIcon");
            Grid.SetColumn(percentIcon, 1);
            percentIcon.Text = "%";
            scalesContainer.Children.Add(percentIcon);

            var scaleSlider = Named(new Slider(), "PART_ScaleSlider");
            Grid.SetColumn(scaleSlider, 2);
            scaleSlider.Bind(RangeBase.ValueProperty, new Binding("Scale") { Mode = BindingMode.TwoWay });
            Interaction.GetBehaviors(scaleSlider).Add(new AttachedToVisualTreeRestoreValueBehaviour());
            scalesContainer.Children.Add(scaleSlider);

            var pagesInfoContainer = Named(new StackPanel(), "PART_PagesInfoContainer");
            Grid.SetColumn(pagesInfoContainer, 3);
            scalesContainer.Children.Add(pagesInfoContainer);

            // The counter reads as CurrentPageIndex, the localized "strOf" text, then Pages.Count.
            // For example, with index 3 and ten pages it shows 3, "of", 10 in one horizontal line.
            var currentPage = new TextBlock();
            currentPage.Bind(TextBlock.TextProperty, new Binding("CurrentPageIndex") { Mode = BindingMode.OneWay });
            pagesInfoContainer.Children.Add(currentPage);
            pagesInfoContainer.Children.Add(new AxisTextBlock { LocalizeTextKey = "strOf" });
            var pagesCount = new TextBlock();
            pagesCount.Bind(TextBlock.TextProperty, new Binding("Pages.Count") { Mode = BindingMode.OneWay });
            pagesInfoContainer.Children.Add(pagesCount);

            var printParametersContainer = Named(new ScrollViewer(), "PART_PrintParametersContainer");
            Grid.SetColumn(printParametersContainer, 1);
            printContainer.Children.Add(printParametersContainer);

            // The eleven Auto rows, 0 to 10, are: copies and export, printer header, printers,
            // settings header, print mode, page range, sorting, orientation, format, document
            // version, print button.
            var parametersGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto") };
            printParametersContainer.Content = parametersGrid;

            // Row 0 holds the copies label, the copies count, and the PDF icon with the export
            // button, laid out left to right.
            var copiesPanel = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetRow(copiesPanel, 0);
            parametersGrid.Children.Add(copiesPanel);

            copiesPanel.Children.Add(Named(new AxisTextBlock { LocalizeTextKey = "strCountOfCopies" }, "PART_CountOfCopiesLabel"));

            var countOfCopies = Named(new NumericUpDown(), "PART_CountOfCopiesValue");
            countOfCopies.Bind(NumericUpDown.ValueProperty, new Binding("CountOfCopies") { Mode = BindingMode.TwoWay });
            copiesPanel.Children.Add(countOfCopies);

            var exportGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") };
            copiesPanel.Children.Add(exportGrid);

            var pdfIcon = Named(new Image(), "PART_PDFIcon");
            Grid.SetColumn(pdfIcon, 0);
            exportGrid.Children.Add(pdfIcon);

            var exportButton = Named(new Button(), "PART_ExportDocumentButton");
            Grid.SetColumn(exportButton, 1);
            exportButton.Bind(Button.CommandProperty, new Binding("ExportDocumentCommand"));
            exportButton.Content = new AxisTextBlock { LocalizeTextKey = "strExport" };
            exportGrid.Children.Add(exportButton);

            // Localized header for the printer list.
            var printerLabel = Named(new AxisTextBlock { LocalizeTextKey = "strPrinter" }, "PART_PrinterLabel");
            Grid.SetRow(printerLabel, 1);
            parametersGrid.Children.Add(printerLabel);

            // Printer items use PrinterTemplate. The other lists below use their own templates,
            // because their item types differ.
            var printersList = CreateParameterList("PART_PrintersList", 2, "Printers", "SelectedPrinter");
            printersList.ItemTemplate = PrinterTemplate;
            parametersGrid.Children.Add(printersList);

            var printModeLabel = Named(new AxisTextBlock { LocalizeTextKey = "strSettings" }, "PART_PrintModeLabel");
            Grid.SetRow(printModeLabel, 3);
            parametersGrid.Children.Add(printModeLabel);

            var printModeList = CreateParameterList("PART_PrintModeList", 4, "PrintModes", "SelectedPrintMode");
            printModeList.ItemTemplate = OptionTemplate;
            parametersGrid.Children.Add(printModeList);

            // Label in the Auto column; the text box takes the remaining width.
            var pagesToPrintGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") };
            Grid.SetRow(pagesToPrintGrid, 5);
            parametersGrid.Children.Add(pagesToPrintGrid);

            var pagesToPrintLabel = Named(new AxisTextBlock { LocalizeTextKey = "strPages" }, "PART_PagesToPrintLabel");
            Grid.SetColumn(pagesToPrintLabel, 0);
            pagesToPrintGrid.Children.Add(pagesToPrintLabel);

            var pagesToPrint = Named(new TextBox(), "PART_PagesToPrint");
            Grid.SetColumn(pagesToPrint, 1);
            // The page range is free text, written back to PagesToPrint as the user types. The box
            // is enabled only while IsPagesToPrintEnabled is true.
            pagesToPrint.Bind(TextBox.TextProperty, new Binding("PagesToPrint") { Mode = BindingMode.TwoWay });
            pagesToPrint.Bind(InputElement.IsEnabledProperty, new Binding("IsPagesToPrintEnabled") { Mode = BindingMode.OneWay });
            Interaction.GetBehaviors(pagesToPrint).Add(new IsEnabledSetFocusBehavior());
            pagesToPrintGrid.Children.Add(pagesToPrint);

            var sortingModes = CreateParameterList("PART_SortingModes", 6, "SortingModes", "SelectedSortingMode");
            sortingModes.ItemTemplate = SortingModeTemplate;
            parametersGrid.Children.Add(sortingModes);

            // Orientation, format and version templates are built by factory methods, one new
            // template per call.
            var pageOrientations = CreateParameterList("PART_PageOrientations", 7, "PageOrientations", "SelectedPageOrientation");
            pageOrientations.ItemTemplate = CreateItemTemplate();
            parametersGrid.Children.Add(pageOrientations);

            var pageFormats = CreateParameterList("PART_PageFormats", 8, "PageFormats", "SelectedPageFormat");
            pageFormats.ItemTemplate = CreatePageFormatTemplate();
            parametersGrid.Children.Add(pageFormats);

            var documentVersions = CreateParameterList("PART_DocumentVersions", 9, "DocumentVersions", "SelectedDocumentVersion");
            // When IsDocumentVersionsVisible is false, the list is not laid out and its Auto row 9
            // collapses to zero height.
            documentVersions.Bind(Visual.IsVisibleProperty, new Binding("IsDocumentVersionsVisible") { Mode = BindingMode.OneWay });
            documentVersions.ItemTemplate = CreateDocumentVersionTemplate();
            parametersGrid.Children.Add(documentVersions);

            // The star column takes the spare width, pushing the print button to the right edge of
            // row 10.
            var printGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            Grid.SetRow(printGrid, 10);
            parametersGrid.Children.Add(printGrid);

            var printButton = Named(new Button(), "PART_PrintDocumentButton");
            Grid.SetColumn(printButton, 1);
            printButton.Bind(Button.CommandProperty, new Binding("PrintDocumentCommand") { Mode = BindingMode.TwoWay });
            printButton.Content = new AxisTextBlock { LocalizeTextKey = "strPrint" };
            printGrid.Children.Add(printButton);

            // The scope is attached only after every Named call, then sealed with Complete so the
            // collected names become available through the view.
            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }
    }
}
