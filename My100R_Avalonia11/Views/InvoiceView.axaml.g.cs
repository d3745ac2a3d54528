using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using AvaloniaControls11.Controls.Extensions;
using Infrastructure.Converters;
using Infrastructure.Enums;

namespace My100R_Avalonia11.Views
{
    public partial class InvoiceView
    {
        private static object CreateDocumentNumberToStringConverter()
        {
            return new DocumentNumberToStringConverter();
        }

        private static object CreateDateToStringConverter()
        {
            return new DateToStringConverter();
        }

        private static object CreateDoubleToStringConverter()
        {
            return new DoubleToStringConverter();
        }

        private static Control BuildKeyTextBlock()
        {
            var textBlock = new AxisTextBlock();
            textBlock.Bind(AxisTextBlock.LocalizeTextKeyProperty, new Binding("Key") { Mode = BindingMode.TwoWay });
            return textBlock;
        }

        private static Control BuildDetailsExpanderButton()
        {
            var button = new Button();
            button.Bind(Button.CommandProperty, new Binding("DataContext.ShowDetailsCommand")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(UserControl) }
            });
            button.Bind(Button.CommandParameterProperty, new Binding("DataContext")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            button.Classes.Add("operationDetailsExpander");

            var grid = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,Auto")
            };
            button.Content = grid;

            var expandIcon = new Image();
            Grid.SetRow(expandIcon, 0);
            expandIcon.Bind(Visual.IsVisibleProperty, new Binding("!DataContext.IsDetailsVisible")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            expandIcon.Classes.Add("expandIcon");
            grid.Children.Add(expandIcon);

            var collapsedIcon = new Image();
            Grid.SetRow(collapsedIcon, 1);
            collapsedIcon.Bind(Visual.IsVisibleProperty, new Binding("DataContext.IsDetailsVisible")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            collapsedIcon.Classes.Add("collapsedIcon");
            grid.Children.Add(collapsedIcon);

            return button;
        }

        private Control BuildOperationDetails()
        {
            var border = new Border();
            border.Classes.Add("operationDetails");

            var dataGrid = new DataGrid();
            border.Child = dataGrid;
            dataGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("Source.Details") { Mode = BindingMode.OneWay });
            dataGrid.Classes.Add("operationDetails");

            var itemColumn = new DataGridTextColumn
            {
                DisplayIndex = 0,
                MinWidth = 150,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                Binding = new Binding("Item.Name") { Mode = BindingMode.OneWay },
                Header = new AxisTextBlock { LocalizeTextKey = "strItem" }
            };
            dataGrid.Columns.Add(itemColumn);

            var qtyColumn = new DataGridTextColumn
            {
                DisplayIndex = 1,
                Binding = new Binding("Qty")
                {
                    Converter = this.FindResource("DoubleToString") as IValueConverter,
                    ConverterParameter = EDigitalFormats.Quantity,
                    Mode = BindingMode.OneWay
                }
            };
            qtyColumn.CellStyleClasses.Add("rightTextAligment");
            qtyColumn.Header = new AxisTextBlock { LocalizeTextKey = "strQty", MinWidth = 100 };
            dataGrid.Columns.Add(qtyColumn);

            var priceColumn = new DataGridTextColumn
            {
                DisplayIndex = 2,
                MinWidth = 100,
                Binding = new Binding("SalePrice")
                {
                    Converter = this.FindResource("DoubleToString") as IValueConverter,
                    ConverterParameter = EDigitalFormats.Price,
                    Mode = BindingMode.OneWay
                }
            };
            priceColumn.CellStyleClasses.Add("rightTextAligment");
            priceColumn.Header = new AxisTextBlock { LocalizeTextKey = "strPrice" };
            dataGrid.Columns.Add(priceColumn);

            return border;
        }
    }
}
