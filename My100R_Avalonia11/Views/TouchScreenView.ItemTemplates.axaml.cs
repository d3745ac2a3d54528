/*
 * Builds, in code, the controls for a touch-screen view: a bordered group header, a grid showing
 * an item's price and name, and a wrapping panel. Each method returns a new control whose text is
 * bound by path to the "Name" or "Price" of its data context.
 */
namespace My100R_Avalonia11.Views
{
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Data;
    using Avalonia.Data.Converters;
    using Infrastructure.Enums;

    public partial class TouchScreenView : UserControl
    {
        private Control BuildItemsGroupTemplate()
        {
            var container = new Border();
            container.Classes.Add("touchScreenItemsGroupContainer");

            var groupName = new TextBlock();
            container.Child = groupName;
            groupName.Bind(TextBlock.TextProperty, new Binding("Name"));
            groupName.Classes.Add("touchScreenItemsGroup");

            return container;
        }

        private Control BuildItemTemplate()
        {
            // Rows split the height 1:3:1, so the middle row holding the name gets three fifths.
            // The two equal columns let the price sit in the top-right cell.
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitions("*,3*,*"),
                ColumnDefinitions = new ColumnDefinitions("*,*")
            };

            var price = new TextBlock();
            grid.Children.Add(price);
            Grid.SetRow(price, 0);
            Grid.SetColumn(price, 1);
            // The converter is looked up from the view's resources each time this builds. The
            // Integer format is passed to it as the parameter.
            price.Bind(TextBlock.TextProperty, new Binding("Price")
            {
                Converter = (IValueConverter)this.FindResource("DecimalToString"),
                ConverterParameter = EDigitalFormats.Integer
            });
            price.Classes.Add("touchScreenItemPrice");

            var name = new TextBlock();
            grid.Children.Add(name);
            Grid.SetRow(name, 1);
            Grid.SetColumn(name, 0);
            // Spanning both columns lets the name use the full width.
            Grid.SetColumnSpan(name, 2);
            name.Bind(TextBlock.TextProperty, new Binding("Name"));
            name.Classes.Add("touchScreenItemName");

            return grid;
        }

        private Panel BuildItemsPanelTemplate()
        {
            // WrapPanel lays items out in a line and wraps them onto new lines when space runs
            // out.
            return new WrapPanel();
        }
    }
}
