/*
 * Builds the touch-screen sale view's whole control tree in code. InitializeLayout makes a two-row
 * root, with the title bar on top and a three-column work area below. It fills the work area from
 * left to right with the order panel, the items-group list and the goods panel. Each Create method
 * places its own result with Grid attached properties before returning it. Most controls bind by
 * path to the inherited DataContext, while a few PART_ controls are registered in one NameScope
 * that is attached to the view and completed only after every builder has run.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Xaml.Interactivity;
using AvaloniaControls11.Behaviour;
using AvaloniaControls11.Controls.Buttons;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Converters;
using AvaloniaControls11.Enums;
using Infrastructure.Converters;
using Infrastructure.Enums;
using Telbebex.CommonLibrary.Enums;


namespace My100R_Avalonia11.Views
{
    public partial class TouchScreenView : UserControl
    {
        /// <summary>
        /// The NameScope is created first and handed down so that builders can register named
        /// parts. It is completed at the very end, and Avalonia refuses registrations once a scope
        /// is complete, so every Register call has to happen inside the builder calls above.
        /// </summary>
        private void InitializeLayout()
        {
            var nameScope = new NameScope();

            // One converter instance is both stored in the view's resources under
            // "DecimalToString" and passed straight into the builders' bindings, so both routes
            // use the same object.
            IValueConverter decimalToString = new DecimalToStringConverter();
            Resources.Add("DecimalToString", decimalToString);

            // The Auto row sizes to the title bar, and the star row gives all remaining height to
            // the work area.
            var rootGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*") };
            Content = rootGrid;

            rootGrid.Children.Add(CreateTitleBar());

            // The order panel and the groups list size to their content and the goods panel takes
            // the rest. Each child picks its column (0, 1 or 2) inside its own builder, so the
            // order of these Add calls does not decide placement.
            var container = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*") };
            Grid.SetRow(container, 1);
            container.Classes.Add("touchScreenContainer");
            container.Children.Add(CreateOrderPanel(nameScope, decimalToString));
            container.Children.Add(CreateItemsGroupsList());
            container.Children.Add(CreateGoodsPanel(nameScope));
            rootGrid.Children.Add(container);

            // Attaching the scope to the view makes the registered PART_ names resolvable through
            // the view.
            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        private static Border CreateTitleBar()
        {
            // The empty star column in the middle pushes the close button to the right edge.
            var titleGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto") };

            var title = new AxisTextBlock { LocalizeTextKey = "strPOSScreen" };
            Grid.SetColumn(title, 0);
            title.Classes.Add("operationTitle");
            titleGrid.Children.Add(title);

            // The hot key and the tooltip are separate strings, so changing the gesture means
            // changing the tooltip text as well.
            var closeButton = new Button { HotKey = KeyGesture.Parse("Ctrl + W") };
            Grid.SetColumn(closeButton, 2);
            // The command is looked up by name on the inherited DataContext at runtime, so a
            // misspelt path leaves the button without a command rather than failing to compile.
            BindTo(closeButton, Button.CommandProperty, "CloseViewCommand");
            ToolTip.SetTip(closeButton, "Ctrl + W");
            closeButton.Classes.Add("closeWindow");
            titleGrid.Children.Add(closeButton);

            var titleBar = new Border { Child = titleGrid };
            Grid.SetRow(titleBar, 0);
            titleBar.Classes.Add("separatorContainer");
            return titleBar;
        }

        /// <summary>
        /// Four rows: the header (Auto), the orders grid (star, which takes the free height), the
        /// cash panel and the payment panel. Each child builder sets its own row, 0 to 3.
        /// </summary>
        private Grid CreateOrderPanel(NameScope nameScope, IValueConverter decimalToString)
        {
            var orderPanel = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto,Auto") };
            Grid.SetColumn(orderPanel, 0);
            orderPanel.Children.Add(CreateOrderHeader());
            orderPanel.Children.Add(CreateOrdersDataGrid(nameScope, decimalToString));
            orderPanel.Children.Add(CreateCashPanel(decimalToString));
            orderPanel.Children.Add(CreatePaymentPanel(nameScope));
            return orderPanel;
        }

        private static Grid CreateOrderHeader()
        {
            var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,*") };
            Grid.SetRow(header, 0);
            header.Classes.Add("touchScreenHeader");

            var usn = new TextBlock();
            Grid.SetColumn(usn, 0);
            // The text comes from the DataContext, while visibility comes through ParentBinding,
            // which reads IsUSNVisible from the nearest ancestor UserControl itself rather than
            // from its data.
            BindTo(usn, TextBlock.TextProperty, "USN", BindingMode.OneWay);
            usn.Bind(Visual.IsVisibleProperty, ParentBinding("IsUSNVisible"));
            usn.Classes.Add("touchScreeUSNValue");
            header.Children.Add(usn);

            // The separator sits in the Auto column between two star columns, so the USN text and
            // the total split the remaining width evenly.
            header.Children.Add(CreateSeparator(1));

            var total = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetColumn(total, 2);
            total.Children.Add(CreateLabel("strTotal", "touchScreenHeaderLabel"));
            total.Children.Add(CreateText(": ", "touchScreenHeaderLabel"));
            var totalAmount = new TextBlock();
            // No converter is used here, unlike the Amount column of the grid, so the total is
            // shown as its plain string form.
            BindTo(totalAmount, TextBlock.TextProperty, "Order.TotalAmount", BindingMode.OneWay);
            totalAmount.Classes.Add("touchScreenTotalAmount");
            total.Children.Add(totalAmount);
            header.Children.Add(total);

            return header;
        }

        private AxisDataGrid CreateOrdersDataGrid(NameScope nameScope, IValueConverter decimalToString)
        {
            // IsRowNumbersEnabled and the name are set before registration; registering uses the
            // Name value, so both must match.
            var ordersDataGrid = new AxisDataGrid { Name = "PART_OrdersDataGrid", IsRowNumbersEnabled = true };
            Grid.SetRow(ordersDataGrid, 1);
            nameScope.Register(ordersDataGrid.Name, ordersDataGrid);
            BindTo(ordersDataGrid, DataGrid.ItemsSourceProperty, "Order.Items", BindingMode.OneWay);
            // Two-way selection lets the data side read and also move the selected row.
            BindTo(ordersDataGrid, DataGrid.SelectedItemProperty, "Order.SelectedItem", BindingMode.TwoWay);
            ordersDataGrid.NewRowLoaded += OrdersDataGrid_NewRowLoaded;
            // IsOrderTableEnable also drives the quantity buttons in the payment panel, so the
            // grid and those buttons are enabled and disabled together.
            BindTo(ordersDataGrid, InputElement.IsEnabledProperty, "IsOrderTableEnable", BindingMode.OneWay);
            ordersDataGrid.Classes.Add("touchScreenOrdersTable");

            var cellInput = new SetInputDataGridCellBehaviour();
            cellInput.Bind(SetInputDataGridCellBehaviour.InputControlProperty, ViewBinding("OrdersTableCell"));
            cellInput.Bind(SetInputDataGridCellBehaviour.InputColumnIndexesProperty, ViewBinding("EditableColumnsIndexes"));
            Interaction.GetBehaviors(ordersDataGrid).Add(cellInput);

            // Columns are added in display order, with DisplayIndex set to match from 0 to 8.
            // Inserting a column means renumbering the ones after it. A star width clamped between
            // 100 and 200 lets the name column take spare width only within that range.
            ordersDataGrid.Columns.Add(new DataGridTextColumn
            {
                DisplayIndex = 0,
                MinWidth = 100,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                MaxWidth = 200,
                Binding = new Binding("Name"),
                Header = CreateHeader("strItem")
            });

            ordersDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                DisplayIndex = 1,
                MinWidth = 50,
                Header = CreateHeader("strMeasure"),
                CellTemplate = CreateMeasureCellTemplate(),
                CellEditingTemplate = CreateMeasureCellEditingTemplate()
            });

            // The narrow columns at 2, 4 and 8 have a fixed width of 40, no header and no
            // resizing; their content comes entirely from their cell templates.
            ordersDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                DisplayIndex = 2,
                Width = new DataGridLength(40),
                CanUserResize = false,
                CellTemplate = CreateColumn2CellTemplate()
            });

            // Quantity uses the Quantity format parameter, while Price, Discount, Amount and
            // Change all pass EDigitalFormats.Price to the same converter.
            ordersDataGrid.Columns.Add(new DataGridTextColumn
            {
                DisplayIndex = 3,
                MinWidth = 50,
                Binding = new Binding("Qty") { Converter = decimalToString, ConverterParameter = EDigitalFormats.Quantity },
                CellStyleClasses = { "rightTextAligment" },
                Header = CreateHeader("strQty")
            });

            ordersDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                DisplayIndex = 4,
                Width = new DataGridLength(40),
                CanUserResize = false,
                CellTemplate = CreateColumn4CellTemplate()
            });

            // Price and Discount are explicitly editable and Amount is read-only. Name and Qty
            // leave IsReadOnly at the column default.
            ordersDataGrid.Columns.Add(new DataGridTextColumn
            {
                DisplayIndex = 5,
                MinWidth = 60,
                Binding = new Binding("Price") { Converter = decimalToString, ConverterParameter = EDigitalFormats.Price },
                IsReadOnly = false,
                CellStyleClasses = { "rightTextAligment" },
                Header = CreateHeader("strPrice")
            });

            // This column is kept in a variable because its visibility is bound before it is
            // added. It is also the only value column without a MinWidth.
            var discountColumn = new DataGridTextColumn
            {
                DisplayIndex = 6,
                Binding = new Binding("Discount") { Converter = decimalToString, ConverterParameter = EDigitalFormats.Price },
                IsReadOnly = false,
                CellStyleClasses = { "rightTextAligment" },
                Header = CreateHeader("strDiscount_Percent")
            };
            // OneTime means visibility is read once when the binding first resolves, so later
            // changes to IsDiscountColumnVisible do not show or hide the column.
            discountColumn.Bind(DataGridColumn.IsVisibleProperty, ViewBinding("IsDiscountColumnVisible", BindingMode.OneTime));
            ordersDataGrid.Columns.Add(discountColumn);

            ordersDataGrid.Columns.Add(new DataGridTextColumn
            {
                DisplayIndex = 7,
                MinWidth = 60,
                Binding = new Binding("Amount") { Converter = decimalToString, ConverterParameter = EDigitalFormats.Price },
                CellStyleClasses = { "rightTextAligment" },
                IsReadOnly = true,
                Header = CreateHeader("strSum")
            });

            ordersDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                DisplayIndex = 8,
                Width = new DataGridLength(40),
                CanUserResize = false,
                CellTemplate = CreateColumn8CellTemplate()
            });

            return ordersDataGrid;
        }

        private static Grid CreateCashPanel(IValueConverter decimalToString)
        {
            // Row 0 holds the amount input and the change readout, and rows 1 to 3 hold the keypad
            // across five equal columns.
            var cashPanel = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto"),
                ColumnDefinitions = new ColumnDefinitions("*,*,*,*,*")
            };
            Grid.SetRow(cashPanel, 2);
            // The whole panel and the input below bind to the same flag, so hiding the panel also
            // flips the input's IsVisible, which is what IsVisibleChangedUpdateFocusBehavior
            // watches.
            BindTo(cashPanel, Visual.IsVisibleProperty, "IsPayInCashPanelVisible", BindingMode.OneWay);
            cashPanel.Classes.Add("touchScreenFooter");

            var inputRow = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,*") };
            Grid.SetRow(inputRow, 0);
            Grid.SetColumn(inputRow, 0);
            // Spanning all five columns gives the input row the full keypad width.
            Grid.SetColumnSpan(inputRow, 5);

            var cashInput = new AxisTextBox { InputDataChecker = EInputDataCheckers.Amount };
            Grid.SetColumn(cashInput, 0);
            // Text and caret are both two-way, so keypad commands on the data side can edit
            // AmountToPay and move the caret through CaretIndex.
            BindTo(cashInput, TextBox.TextProperty, "AmountToPay", BindingMode.TwoWay);
            BindTo(cashInput, TextBox.CaretIndexProperty, "CaretIndex", BindingMode.TwoWay);
            BindTo(cashInput, Visual.IsVisibleProperty, "IsPayInCashPanelVisible", BindingMode.OneWay);
            cashInput.Classes.Add("touchScreenInputCash");
            Interaction.GetBehaviors(cashInput).Add(new IsVisibleChangedUpdateFocusBehavior());
            var restoreFocus = new CaretIndexChangedRestoreFocusBehaviour();
            // Source is the input itself, so this path reads the same CaretIndex that the caret
            // binding above writes, this time through the data side. The behaviour therefore sees
            // every change of that property.
            restoreFocus.Bind(CaretIndexChangedRestoreFocusBehaviour.CaretIndexProperty, new Binding("DataContext.CaretIndex") { Source = cashInput });
            Interaction.GetBehaviors(cashInput).Add(restoreFocus);
            inputRow.Children.Add(cashInput);

            inputRow.Children.Add(CreateSeparator(1));

            var change = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetColumn(change, 2);
            change.Children.Add(CreateLabel("strChange", "touchScreenChangeLabel"));
            change.Children.Add(CreateText(": ", "touchScreenChangeLabel"));
            var changeValue = new TextBlock();
            // Change is display-only (OneWay) and formatted as a price.
            changeValue.Bind(TextBlock.TextProperty, new Binding("Change")
            {
                Converter = decimalToString,
                ConverterParameter = EDigitalFormats.Price,
                Mode = BindingMode.OneWay
            });
            changeValue.Classes.Add("touchScreenChangeValue");
            change.Children.Add(changeValue);
            inputRow.Children.Add(change);

            cashPanel.Children.Add(inputRow);

            // Keypad layout: row 1 is 7 8 9 0 and the decimal point; row 2 is 4 5 6 and Backspace;
            // row 3 is 1 2 3 and Enter. Backspace and Enter start at column 3 and span two
            // columns, so they fill columns 3 and 4. Every key runs DigitalKeyCommand: digit keys
            // pass their label string and command keys pass a Key value, so the command can tell
            // them apart by the parameter.
            cashPanel.Children.Add(CreateDigitKey("7", 1, 0));
            cashPanel.Children.Add(CreateDigitKey("8", 1, 1));
            cashPanel.Children.Add(CreateDigitKey("9", 1, 2));
            cashPanel.Children.Add(CreateDigitKey("0", 1, 3));
            cashPanel.Children.Add(CreateDigitKey(".", 1, 4));
            cashPanel.Children.Add(CreateDigitKey("4", 2, 0));
            cashPanel.Children.Add(CreateDigitKey("5", 2, 1));
            cashPanel.Children.Add(CreateDigitKey("6", 2, 2));
            cashPanel.Children.Add(CreateCommandKey("Backspace", Key.Back, 2, 3));
            cashPanel.Children.Add(CreateDigitKey("1", 3, 0));
            cashPanel.Children.Add(CreateDigitKey("2", 3, 1));
            cashPanel.Children.Add(CreateDigitKey("3", 3, 2));
            cashPanel.Children.Add(CreateCommandKey("Enter", Key.Enter, 3, 3));

            return cashPanel;
        }

        private static Grid CreatePaymentPanel(NameScope nameScope)
        {
            // With weights 1, 1, 2 and 2 out of 6, a 600-pixel panel gives 100, 100, 200 and 200
            // pixels, so each payment button is twice as wide as a quantity button.
            var paymentPanel = new Grid { ColumnDefinitions = new ColumnDefinitions("*,*,2*,2*") };
            Grid.SetRow(paymentPanel, 3);
            paymentPanel.Classes.Add("paymentPanel");

            paymentPanel.Children.Add(CreateQtyButton("DecreaseItemQtyCommand", "minus", 0));
            paymentPanel.Children.Add(CreateQtyButton("IncreaseItemQtyCommand", "plus", 1));

            // The card button pays directly through PaymentSaleCommand with EPaymentTypes.Card as
            // the parameter. PaymentType and CommandParameter are set independently here.
            var payByCard = new PaymentButton
            {
                Name = "PART_PayByCardButton",
                PaymentType = EPaymentTypes.ByCard,
                CommandParameter = EPaymentTypes.Card,
                ImageSource = LoadImage("/Assets/Icons/payment_card.png"),
                LocalizeTextKey = "strByCard"
            };
            Grid.SetColumn(payByCard, 2);
            nameScope.Register(payByCard.Name, payByCard);
            BindTo(payByCard, PaymentButton.CommandProperty, "PaymentSaleCommand");
            paymentPanel.Children.Add(payByCard);

            // The cash button does not pay directly. It runs ChangeIsDigitalKeyboardVisibleCommand
            // with EPaymentTypes.Cash, and unlike the card button it gets no name and is not
            // registered.
            var payInCash = new PaymentButton
            {
                PaymentType = EPaymentTypes.InCash,
                CommandParameter = EPaymentTypes.Cash,
                ImageSource = LoadImage("/Assets/Icons/payment_cash.png"),
                LocalizeTextKey = "strInCash"
            };
            Grid.SetColumn(payInCash, 3);
            BindTo(payInCash, PaymentButton.CommandProperty, "ChangeIsDigitalKeyboardVisibleCommand");
            paymentPanel.Children.Add(payInCash);

            return paymentPanel;
        }

        private ListBox CreateItemsGroupsList()
        {
            var itemsGroups = new ListBox { ItemTemplate = CreateItemsGroupTemplate() };
            Grid.SetColumn(itemsGroups, 1);
            BindTo(itemsGroups, ItemsControl.ItemsSourceProperty, "BaseGroups", BindingMode.OneWay);
            // Two-way selection writes the chosen group into SelectedItemsGroup.
            BindTo(itemsGroups, SelectingItemsControl.SelectedItemProperty, "SelectedItemsGroup", BindingMode.TwoWay);
            // The same flag also disables the goods panel, so group choice and goods choice are
            // locked together.
            BindTo(itemsGroups, InputElement.IsEnabledProperty, "IsNomenclatureChoiceEnable", BindingMode.OneWay);
            itemsGroups.Classes.Add("touchScreenItemsGroups");
            return itemsGroups;
        }

        private Grid CreateGoodsPanel(NameScope nameScope)
        {
            // Rows: the search bar (Auto), the goods items (star) and the section navigation
            // (Auto).
            var goodsPanel = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            Grid.SetColumn(goodsPanel, 2);
            BindTo(goodsPanel, InputElement.IsEnabledProperty, "IsNomenclatureChoiceEnable", BindingMode.OneWay);

            var searchRow = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            Grid.SetRow(searchRow, 0);

            var searchItems = new TextBox { Name = "PART_SearchItemsTextBox" };
            Grid.SetColumn(searchItems, 0);
            nameScope.Register(searchItems.Name, searchItems);
            // OneWayToSource means typing writes FilterItemsString, but changes made on the data
            // side never reach the box, so its text stays as the user left it.
            BindTo(searchItems, TextBox.TextProperty, "FilterItemsString", BindingMode.OneWayToSource);
            searchItems.Classes.Add("search");
            searchRow.Children.Add(searchItems);

            var keyboardButton = new Button();
            Grid.SetColumn(keyboardButton, 1);
            // The keyboard button's height follows the rendered height of the search box. The
            // scope is supplied directly rather than found from the button's place in the tree,
            // and the weak reference keeps the binding from holding the scope alive.
            keyboardButton.Bind(Layoutable.HeightProperty, new Binding("Bounds.Height")
            {
                ElementName = searchItems.Name,
                NameScope = new WeakReference<INameScope>(nameScope)
            });
            BindTo(keyboardButton, Button.CommandProperty, "ShowScreenKeyboardCommand");
            keyboardButton.Classes.Add("keyboard");
            searchRow.Children.Add(keyboardButton);

            goodsPanel.Children.Add(searchRow);

            var goodsSection = new ItemsControl
            {
                Name = "PART_GoodsSectionItemsControl",
                ItemTemplate = CreateGoodsItemTemplate(),
                ItemsPanel = CreateGoodsItemsPanelTemplate()
            };
            Grid.SetRow(goodsSection, 1);
            nameScope.Register(goodsSection.Name, goodsSection);
            BindTo(goodsSection, ItemsControl.ItemsSourceProperty, "ItemsSection", BindingMode.OneWay);
            goodsSection.Classes.Add("touchScreenItemsSection");

            // All three behaviours attach to the same items control and react to pointer presses
            // on it.
            var behaviors = Interaction.GetBehaviors(goodsSection);
            behaviors.Add(new PointerPressedUpdateStyleSelectorBehaviour { StyleSelector = "pressed" });

            var addItemToOrder = new PointerPressedInvokeCommandWithDataContextBehaviour();
            // With goodsSection as the Source, the path starts at the control, so the command
            // comes from the panel's DataContext rather than from any single goods item.
            addItemToOrder.Bind(PointerPressedInvokeCommandWithDataContextBehaviour.CommandProperty, new Binding("DataContext.AddItemToOrderCommand") { Source = goodsSection });
            behaviors.Add(addItemToOrder);

            var adaptiveContainer = new AdaptiveContainerBehaviour();
            // The maximum element count is read from the panel's DataContext the same way, while
            // the minimum sizes come through ViewBinding.
            adaptiveContainer.Bind(AdaptiveContainerBehaviour.MaxCountElementsProperty, new Binding("DataContext.ItemsCountPerSection") { Source = goodsSection });
            adaptiveContainer.Bind(AdaptiveContainerBehaviour.NewMinWidthProperty, ViewBinding("GoodsContainerMinWidth"));
            adaptiveContainer.Bind(AdaptiveContainerBehaviour.NewMinHeightProperty, ViewBinding("GoodsContainerMinHeight"));
            behaviors.Add(adaptiveContainer);

            goodsPanel.Children.Add(goodsSection);

            // Five equal columns: go to start, previous, the counter shown as "current / count",
            // next, and go to end.
            var navigation = new Grid { ColumnDefinitions = new ColumnDefinitions("*,*,*,*,*") };
            Grid.SetRow(navigation, 2);
            navigation.Children.Add(CreateNavigationButton("GoToStartItemsListCommand", "doubleArrowLeft", 0));
            navigation.Children.Add(CreateNavigationButton("GoToPreviousItemsSectionCommand", "arrowLeft", 1));

            var sectionsCounter = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            Grid.SetColumn(sectionsCounter, 2);
            sectionsCounter.Children.Add(CreateBoundText("CurrentSectionIndex", "touchScreenSectionsCounter"));
            sectionsCounter.Children.Add(CreateText("/", "touchScreenSectionsCounter"));
            sectionsCounter.Children.Add(CreateBoundText("SectionCounts", "touchScreenSectionsCounter"));
            navigation.Children.Add(sectionsCounter);

            navigation.Children.Add(CreateNavigationButton("GoToNextItemsSectionCommand", "arrowRight", 3));
            navigation.Children.Add(CreateNavigationButton("GoToEndItemsListCommand", "doubleArrowRight", 4));

            goodsPanel.Children.Add(navigation);

            return goodsPanel;
        }

        /// <summary>
        /// This is the shared base for every keypad key: each one runs DigitalKeyCommand, and the
        /// callers differ only in what they set as the command parameter.
        /// </summary>
        private static Button CreateDigitalKey(string content, int row, int column)
        {
            var key = new Button { Content = content };
            Grid.SetRow(key, row);
            Grid.SetColumn(key, column);
            BindTo(key, Button.CommandProperty, "DigitalKeyCommand");
            key.Classes.Add("digitalKeyboard");
            return key;
        }

        private static Button CreateDigitKey(string content, int row, int column)
        {
            var key = CreateDigitalKey(content, row, column);
            // A self-bound Content makes the parameter the key's own label, such as "7" or ".", so
            // changing the label changes what the command receives.
            key.Bind(Button.CommandParameterProperty, new Binding("Content")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            return key;
        }

        private static Button CreateCommandKey(string content, Key commandKey, int row, int column)
        {
            var key = CreateDigitalKey(content, row, column);
            Grid.SetColumnSpan(key, 2);
            // A Key enum value is set directly rather than bound, for example Key.Back for
            // Backspace.
            key.CommandParameter = commandKey;
            return key;
        }

        /// <summary>
        /// Quantity buttons bind IsOrderTableEnable, so they are disabled whenever the orders grid
        /// is.
        /// </summary>
        private static Button CreateQtyButton(string commandPath, string styleClass, int column)
        {
            var button = new Button();
            Grid.SetColumn(button, column);
            BindTo(button, Button.CommandProperty, commandPath);
            BindTo(button, InputElement.IsEnabledProperty, "IsOrderTableEnable", BindingMode.OneWay);
            button.Classes.Add(styleClass);
            button.Classes.Add("touchScreenAction");
            return button;
        }

        /// <summary>
        /// Navigation buttons have no IsEnabled binding of their own. They still become disabled
        /// with the goods panel, because a disabled parent disables its children in Avalonia.
        /// </summary>
        private static Button CreateNavigationButton(string commandPath, string styleClass, int column)
        {
            var button = new Button();
            Grid.SetColumn(button, column);
            BindTo(button, Button.CommandProperty, commandPath);
            button.Classes.Add(styleClass);
            return button;
        }

        private static Rectangle CreateSeparator(int column)
        {
            var separator = new Rectangle();
            Grid.SetColumn(separator, column);
            separator.Classes.Add("headerSeparator");
            return separator;
        }

        private static AxisTextBlock CreateLabel(string localizeTextKey, string styleClass)
        {
            var label = new AxisTextBlock { LocalizeTextKey = localizeTextKey };
            label.Classes.Add(styleClass);
            return label;
        }

        /// <summary>
        /// Column headers are labels carrying the "dataGridHeader" style class.
        /// </summary>
        private static AxisTextBlock CreateHeader(string localizeTextKey)
        {
            return CreateLabel(localizeTextKey, "dataGridHeader");
        }

        private static TextBlock CreateText(string text, string styleClass)
        {
            var textBlock = new TextBlock { Text = text };
            textBlock.Classes.Add(styleClass);
            return textBlock;
        }

        /// <summary>
        /// The binding uses the default mode, so the text follows the source through the TextBlock
        /// property's own default.
        /// </summary>
        private static TextBlock CreateBoundText(string path, string styleClass)
        {
            var textBlock = new TextBlock();
            BindTo(textBlock, TextBlock.TextProperty, path);
            textBlock.Classes.Add(styleClass);
            return textBlock;
        }

        private static IImage LoadImage(string path)
        {
            return new Bitmap(AssetLoader.Open(new Uri("avares://My100R_Avalonia11" + path)));
        }

        /// <summary>
        /// No Source or RelativeSource is set, so the path resolves against the target's inherited
        /// DataContext. BindingMode.Default defers to the property's own default, which is two-way
        /// for TextBox.Text, for example.
        /// </summary>
        private static void BindTo(AvaloniaObject target, AvaloniaProperty property, string path, BindingMode mode = BindingMode.Default)
        {
            target.Bind(property, new Binding(path) { Mode = mode });
        }

        /// <summary>
        /// The binding resolves against the nearest ancestor UserControl, which is normally this
        /// view, and it reads the property from that control itself rather than from its
        /// DataContext.
        /// </summary>
        private static Binding ParentBinding(string path, BindingMode mode = BindingMode.Default)
        {
            return new Binding(path)
            {
                Mode = mode,
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(UserControl) }
            };
        }
    }
}
