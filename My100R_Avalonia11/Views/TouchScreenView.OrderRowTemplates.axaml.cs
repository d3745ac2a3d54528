/*
 * Builds the touch screen's order-row controls in code: a read-only measure text, a measure combo
 * box, plus and minus quantity buttons, and a delete button with a localized tooltip. All three
 * row buttons come from CreateRowButton, which takes each command from the DataContext of the
 * nearest UserControl ancestor. The row's own item is passed as the command parameter.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Extensions;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Layouts.Interfaces;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Converters;
using Infrastructure.Models;
using Telbebex.CommonLibrary.Models;
using Telbebex.DeviceService;
using My100R_Avalonia11.ViewModels;

namespace My100R_Avalonia11.Views
{
    public partial class TouchScreenView : UserControl
    {
        private static bool IsNewOrderItem(object dataContext)
        {
            // Anything that is not an IAxisOrderItem, null included, counts as not new.
            if (dataContext is IAxisOrderItem orderItem)
            {
                // The Item is reached through the IBaseOperationDetails interface, and an Id of 0
                // marks the item as new.
                return ((IBaseOperationDetails)orderItem).Item.Id == 0;
            }
            return false;
        }

        /// <summary>
        /// Returns a new converter on each call, typed as object.
        /// </summary>
        private static object CreateDecimalToStringConverter()
        {
            return new DecimalToStringConverter();
        }

        private static Control BuildSelectedMeasureText()
        {
            var textBlock = new TextBlock();
            // One-way binding, so the text follows SelectedMeasure changes but never writes back.
            textBlock.Bind(TextBlock.TextProperty, new Binding("SelectedMeasure.Measure") { Mode = BindingMode.OneWay });
            return textBlock;
        }

        private static Control BuildMeasureComboBox()
        {
            var comboBox = new ComboBox();
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("Measures") { Mode = BindingMode.TwoWay });
            comboBox.Bind(ComboBox.SelectedItemProperty, new Binding("SelectedMeasure"));
            comboBox.Bind(ComboBox.PlaceholderTextProperty, new Binding("SelectedMeasure.Measure") { Mode = BindingMode.OneWay });
            // Each entry in the drop-down gets its own TextBlock bound to that entry's Measure.
            comboBox.ItemTemplate = new FuncDataTemplate<object>((item, nameScope) => BuildMeasureItemText());
            return comboBox;
        }

        private static Control BuildMeasureItemText()
        {
            var textBlock = new TextBlock();
            textBlock.Bind(TextBlock.TextProperty, new Binding("Measure"));
            return textBlock;
        }

        private static Control BuildDecreaseQtyButton()
        {
            var button = CreateRowButton("DecreaseSelectedItemQtyCommand");
            // A Self relative source makes the parameter the button's inherited DataContext, which
            // is the row item.
            button.Bind(Button.CommandParameterProperty, new Binding("DataContext") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            button.Classes.Add("minus");
            return button;
        }

        private static Control BuildIncreaseQtyButton()
        {
            var button = CreateRowButton("IncreaseSelectedItemQtyCommand");
            button.Bind(Button.CommandParameterProperty, new Binding("DataContext") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            button.Classes.Add("plus");
            return button;
        }

        private static Control BuildDeleteItemButton()
        {
            var button = CreateRowButton("DeleteItemFromOrderCommand");
            // "." binds to the whole DataContext, so the parameter is again the row item.
            button.Bind(Button.CommandParameterProperty, new Binding("."));
            button.Classes.Add("cross");

            var toolTipPanel = new StackPanel();
            toolTipPanel.Classes.Add("toolTip");
            toolTipPanel.Children.Add(new AxisTextBlock { LocalizeTextKey = "strDeleteSelectedRow" });
            ToolTip.SetTip(button, toolTipPanel);
            return button;
        }

        private static Button CreateRowButton(string commandName)
        {
            var button = new Button();
            // Visibility is bound straight to the row's Id, with no converter.
            button.Bind(Visual.IsVisibleProperty, new Binding("Id"));
            // The command path starts with "DataContext." so it resolves on the ancestor
            // UserControl's view model, not on the row item.
            button.Bind(Button.CommandProperty, new Binding("DataContext." + commandName)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(UserControl) }
            });
            return button;
        }
    }
}
