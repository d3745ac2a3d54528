/*
 * Builds in code the converters and data templates that DocumentView's layout refers to by name.
 * Each factory in the region delegates to a private builder, and every call returns a new
 * instance. The templates wrap those builders in FuncDataTemplate, so each realized item gets its
 * own controls. The expander button sends its row item to the ShowDetailsCommand of the enclosing
 * UserControl's data context and swaps its two icons on IsDetailsVisible. The row details template
 * shows the row's Details in a nested grid.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using AvaloniaControls11.Controls.Extensions;
using Infrastructure;
using Infrastructure.Converters;
using Infrastructure.Enums;


namespace AxisUnoUI.Views
{
    public partial class DocumentView : UserControl
    {
        #region Names used by DocumentView.Layout

        /// <summary>
        /// The converter factories return object, so callers must cast them, as
        /// BuildOperationDetails does with IValueConverter.
        /// </summary>
        private static object CreateDocNumberToStringConverter() => CreateDocumentNumberConverter();

        private static object CreateDateToStringConverter() => CreateDateConverter();

        private static object CreateDoubleToStringConverter() => CreateDoubleConverter();

        private static IDataTemplate CreatePeriodItemTemplate() => new FuncDataTemplate<object>((_, _) => BuildLocalizedText());

        private static IDataTemplate CreateFirstColumnCellTemplate() => new FuncDataTemplate<object>((_, _) => BuildDetailsExpander());

        /// <summary>
        /// BuildOperationDetails never reads its argument, so passing null has no effect.
        /// </summary>
        private static IDataTemplate CreateRowDetailsTemplate() => new FuncDataTemplate<object>((_, _) => BuildOperationDetails(null));

        #endregion

        private static object CreateDocumentNumberConverter()
        {
            return new DocumentNumberToStringConverter();
        }

        private static object CreateDateConverter()
        {
            return new DateToStringConverter();
        }

        private static object CreateDoubleConverter()
        {
            return new DoubleToStringConverter();
        }

        private static Control BuildLocalizedText()
        {
            AxisTextBlock axisTextBlock = new AxisTextBlock();
            // This is a TwoWay binding, so any change to LocalizeTextKey on the control is written
            // back to the item's Key.
            axisTextBlock.Bind(AxisTextBlock.LocalizeTextKeyProperty, new Binding("Key") { Mode = BindingMode.TwoWay });
            return axisTextBlock;
        }

        private static Control BuildDetailsExpander()
        {
            Button button = new Button();
            // The command is resolved from the nearest ancestor UserControl's DataContext, not
            // from the row. All rows therefore share one command.
            button.Bind(Button.CommandProperty, new Binding("DataContext.ShowDetailsCommand")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(UserControl) }
            });
            // The Self-relative DataContext is the row item inherited by the button, so the
            // command receives the clicked row.
            button.Bind(Button.CommandParameterProperty, new Binding("DataContext")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            button.Classes.Add("operationDetailsExpander");

            Grid grid = new Grid();
            button.Content = grid;
            // There is one Auto row per icon. An Auto row whose icon is hidden takes no height, so
            // only the visible icon occupies space.
            grid.RowDefinitions = new RowDefinitions("Auto,Auto");

            Image expandIcon = new Image();
            grid.Children.Add(expandIcon);
            Grid.SetRow(expandIcon, 0);
            // The "!" prefix negates the boolean. The expand icon shows while details are hidden,
            // and the collapsed icon shows the reverse.
            expandIcon.Bind(Visual.IsVisibleProperty, new Binding("!DataContext.IsDetailsVisible")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            expandIcon.Classes.Add("expandIcon");

            Image collapsedIcon = new Image();
            grid.Children.Add(collapsedIcon);
            Grid.SetRow(collapsedIcon, 1);
            collapsedIcon.Bind(Visual.IsVisibleProperty, new Binding("DataContext.IsDetailsVisible")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            collapsedIcon.Classes.Add("collapsedIcon");

            return button;
        }

        private static Control BuildOperationDetails(IServiceProvider serviceProvider)
        {
            Border border = new Border();
            border.Classes.Add("operationDetails");

            DataGrid dataGrid = new DataGrid();
            border.Child = dataGrid;
            // The binding is OneWay from Source.Details on the row details' DataContext, so edits
            // in this grid never write back to the list.
            dataGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("Source.Details") { Mode = BindingMode.OneWay });
            dataGrid.Classes.Add("operationDetails");

            DataGridTextColumn itemColumn = new DataGridTextColumn();
            itemColumn.DisplayIndex = 0;
            itemColumn.MinWidth = 150.0;
            // A one-star width lets the item column take whatever space remains, but never less
            // than 150.
            itemColumn.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
            itemColumn.Binding = new Binding("Item.Name") { Mode = BindingMode.OneWay };
            itemColumn.Header = new AxisTextBlock { LocalizeTextKey = "strItem" };
            dataGrid.Columns.Add(itemColumn);

            DataGridTextColumn qtyColumn = new DataGridTextColumn();
            qtyColumn.DisplayIndex = 1;
            // Each numeric column gets its own DoubleToStringConverter. The EDigitalFormats
            // parameter selects quantity formatting here and price formatting below.
            qtyColumn.Binding = new Binding("Qty")
            {
                Converter = (IValueConverter)CreateDoubleConverter(),
                ConverterParameter = EDigitalFormats.Quantity,
                Mode = BindingMode.OneWay
            };
            qtyColumn.CellStyleClasses.Add("rightTextAligment");
            // The 100 minimum width is set on the header text block here, whereas the price column
            // sets it on the column itself.
            qtyColumn.Header = new AxisTextBlock { LocalizeTextKey = "strQty", MinWidth = 100.0 };
            dataGrid.Columns.Add(qtyColumn);

            DataGridTextColumn priceColumn = new DataGridTextColumn();
            priceColumn.DisplayIndex = 2;
            priceColumn.MinWidth = 100.0;
            priceColumn.Binding = new Binding("SalePrice")
            {
                Converter = (IValueConverter)CreateDoubleConverter(),
                ConverterParameter = EDigitalFormats.Price,
                Mode = BindingMode.OneWay
            };
            priceColumn.CellStyleClasses.Add("rightTextAligment");
            priceColumn.Header = new AxisTextBlock { LocalizeTextKey = "strPrice" };
            dataGrid.Columns.Add(priceColumn);

            return border;
        }
    }
}
