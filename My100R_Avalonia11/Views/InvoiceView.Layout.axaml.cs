/*
 * Builds the invoice view's visual tree in code rather than from markup. InitializeComponent adds
 * the shared stylesheet and registers three converters as resources. It then assembles an
 * OperationContainer: a title with a refresh button, a work area (a period, date and search filter
 * over the documents grid), and an additional area with document, deal and customer fields and a
 * print footer. It overlays a ContentControl bound to PrintView in the same Grid. Bindings with no
 * Source resolve against the DataContext, an InvoiceViewModel. Paths beginning
 * "$parent[UserControl]." are turned by ViewBinding into bindings on this view's
 * DocumentsTableView and DocumentFieldsData.
 */
using System;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Input;
using Avalonia.Styling;
using Avalonia.Xaml.Interactivity;
using My100R_Avalonia11.ViewModels;
using System.Reactive.Linq;
using AvaloniaControls11.Behaviour;
using AvaloniaControls11.Controls.Buttons;
using AvaloniaControls11.Controls.Containers;
using AvaloniaControls11.Controls.Extensions;
using AxisDatePicker = AvaloniaControls11.Controls.Calendar.DatePicker;

namespace My100R_Avalonia11.Views;

public partial class InvoiceView : UserControl
{
    /// <summary>
    /// Runs the view model's PrintCommand on Ctrl+P, but only while the DataContext is an
    /// InvoiceViewModel. The modifier test masks only the Control bit, so Ctrl+Shift+P or
    /// Ctrl+Alt+P also match. Plain P does not.
    /// </summary>
    private void InvoiceView_KeyDownEvent(object? sender, KeyEventArgs e)
    {
        if (DataContext is InvoiceViewModel invoiceViewModel
            && e.Key == Key.P 
            && (e.KeyModifiers & KeyModifiers.Control) != 0)
        {
            // Execute() returns an observable, and it is subscribed here with no handlers
            // attached.
            invoiceViewModel.PrintCommand.Execute().Subscribe();
        }
    }

    private void OperationContainer_ClosingViewEvent(object? sender, RoutedEventArgs e)
    {
        // Закрытие устройств: the invoice view model opens no devices of its own (printing goes
        // through the print service), so there is nothing to release here.
    }

    /// <summary>
    /// A "$parent[UserControl]." path reads this view: code-made bindings of columns, behaviours and menu items
    /// cannot look for their parent, so they take the view as their source.
    /// </summary>
    private Binding ViewBinding(string path, BindingMode mode = BindingMode.Default) =>
        path.StartsWith("$parent[UserControl].") ? new Binding(path.Substring("$parent[UserControl].".Length), mode) { Source = this } : new Binding(path, mode);

    /// <summary>
    /// The order matters. The three converters must be in Resources before CreateWorkContent runs,
    /// because the column factories call FindResource while building. Had they been added later,
    /// the "as IValueConverter" casts would yield null and the sale and date columns would show
    /// unconverted values. The relative StyleInclude source "/Styles/StandartStyle.axaml" resolves
    /// against the avares base URI to the Styles folder at the assembly root.
    /// </summary>
    private void InitializeComponent()
    {
        Styles.Add(new StyleInclude(new Uri("avares://My100R_Avalonia11/Views/Documents/InvoiceView.axaml"))
        {
            Source = new Uri("/Styles/StandartStyle.axaml", UriKind.Relative)
        });

        // The converters the columns look up by key (built in InvoiceView.axaml.g.cs).
        Resources["DocNumberToString"] = CreateDocumentNumberToStringConverter();
        Resources["DateToString"] = CreateDateToStringConverter();
        Resources["DoubleToString"] = CreateDoubleToStringConverter();

        var operationContainer = new OperationContainer();
        operationContainer.Bind(OperationContainer.ViewCloseCommandProperty, new Binding("CloseViewCommand"));
        operationContainer.TitleContent = CreateTitleContent();
        operationContainer.WorkContent = CreateWorkContent();
        operationContainer.AdditionalTitleContent = CreateSeparator("strDocumentData");
        operationContainer.AdditionalContent = CreateAdditionalContent();

        var printView = new ContentControl();
        printView.Bind(ContentControl.ContentProperty, new Binding("PrintView", BindingMode.OneWay));

        Content = new Grid
        {
            Children = { operationContainer, printView }
        };
    }

    /// <summary>
    /// Two Auto columns hold the title and the refresh button. The title's localization key comes
    /// from the view model's Title, so the text changes when Title changes.
    /// </summary>
    private Grid CreateTitleContent()
    {
        var titleGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto") };

        var title = new AxisTextBlock();
        Grid.SetColumn(title, 0);
        title.Bind(AxisTextBlock.LocalizeTextKeyProperty, new Binding("Title"));
        title.Classes.Add("operationTitle");
        titleGrid.Children.Add(title);

        var refreshButton = new Button();
        Grid.SetColumn(refreshButton, 1);
        refreshButton.Bind(Button.CommandProperty, new Binding("RefreshItemsListCommand"));
        refreshButton.Classes.Add("refresh");
        titleGrid.Children.Add(refreshButton);

        return titleGrid;
    }

    /// <summary>
    /// The header takes the Auto row and the documents grid fills the star row below it. Each child
    /// sets its own row (0 and 1) inside its factory, so those assignments must stay in step with
    /// these row definitions.
    /// </summary>
    private Grid CreateWorkContent()
    {
        var workGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*") };
        workGrid.Children.Add(CreateFilterHeader());
        workGrid.Children.Add(CreateDocumentsDataGrid());
        return workGrid;
    }

    /// <summary>
    /// Six columns: period selector, "from" label, from-date, "to" label, to-date, and the search
    /// box. The search box gets the star column, so it absorbs all spare width.
    /// </summary>
    private Grid CreateFilterHeader()
    {
        var headerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,Auto,Auto,*") };
        Grid.SetRow(headerGrid, 0);
        headerGrid.Classes.Add("documentsHeader");

        // Period items are rendered by BuildKeyTextBlock. The selected period is written back to
        // DateFilter.SelectedPeriod, which the date pickers below depend on through
        // IsCustomPeriodEnable.
        var periods = new AxisComboBox { LocalizePlaceholderKey = "strPeriod" };
        Grid.SetColumn(periods, 0);
        periods.Bind(ItemsControl.ItemsSourceProperty, new Binding("DateFilter.Periods", BindingMode.TwoWay));
        periods.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("DateFilter.SelectedPeriod", BindingMode.TwoWay));
        periods.ItemTemplate = new FuncDataTemplate<object>((_, _) => BuildKeyTextBlock());
        periods.ExplanationKey = "SelectOperationPeriod";
        periods.Classes.Add("filterPeriods");
        headerGrid.Children.Add(periods);

        var fromLabel = new AxisTextBlock { LocalizeTextKey = "strFrom" };
        Grid.SetColumn(fromLabel, 1);
        fromLabel.Classes.Add("documentsHeaderLabel");
        headerGrid.Children.Add(fromLabel);

        // Row 0, column 2. The picker is enabled only while DateFilter.IsCustomPeriodEnable is
        // true, so a predefined period locks both dates.
        headerGrid.Children.Add(CreateDatePicker(0, 2, "DateFilter.DateFrom", "SelectOperationDateFrom", "DateFilter.IsCustomPeriodEnable"));

        var toLabel = new AxisTextBlock { LocalizeTextKey = "strTo" };
        Grid.SetColumn(toLabel, 3);
        toLabel.Classes.Add("documentsHeaderLabel");
        headerGrid.Children.Add(toLabel);

        headerGrid.Children.Add(CreateDatePicker(0, 4, "DateFilter.DateTo", "SelectOperationDateTo", "DateFilter.IsCustomPeriodEnable"));

        var search = new AxisTextBox();
        Grid.SetColumn(search, 5);
        // Filter text is pushed TwoWay into FilterString, and the grid below shows
        // FilteredOperations.
        search.Bind(TextBox.TextProperty, new Binding("FilterString", BindingMode.TwoWay));
        search.LocalizePlaceholderKey = "strSearch";
        search.ExplanationKey = "EnterSearchValue_Document";
        search.Classes.Add("search");
        headerGrid.Children.Add(search);

        return headerGrid;
    }

    /// <summary>
    /// Builds the operations grid. Display index 0 is the details expander; indices 1 to 9 are text
    /// columns for sale number, date, customer, city, address, phone, amount, document number and
    /// document date. The city, address and phone columns can be hidden from the header context
    /// menu. Most columns carry a width behaviour bound to a DocumentsTableView width property.
    /// </summary>
    private AxisDataGrid CreateDocumentsDataGrid()
    {
        var dataGrid = new AxisDataGrid();
        Grid.SetRow(dataGrid, 1);
        dataGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("FilteredOperations", BindingMode.OneWay));
        dataGrid.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
        dataGrid.Classes.Add("documentsDataGrid");

        // One ContextMenu instance is shared by every column header through the style below. Each
        // item toggles a DocumentsTableView flag, and the matching column's IsVisible is bound to
        // that same flag.
        var headerMenu = new ContextMenu
        {
            ItemsSource = new AvaloniaList<object>
            {
                CreateColumnMenuItem("strCity", "$parent[UserControl].DocumentsTableView.IsCityChecked"),
                CreateColumnMenuItem("strAddress", "$parent[UserControl].DocumentsTableView.IsAddressChecked"),
                CreateColumnMenuItem("strPhone", "$parent[UserControl].DocumentsTableView.IsPhoneChecked")
            }
        };

        dataGrid.Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
        {
            Setters = { new Setter(Control.ContextMenuProperty, headerMenu) }
        });
        // Row details are switched per row. Each details presenter shows or hides according to its
        // own item's IsDetailsVisible, which is why the grid-wide mode below stays Visible.
        dataGrid.Styles.Add(new Style(x => x.OfType<DataGridDetailsPresenter>())
        {
            Setters = { new Setter(Avalonia.Visual.IsVisibleProperty, new Binding("$self.DataContext.IsDetailsVisible", BindingMode.OneWay)) }
        });

        // The details expander column at display index 0 that the user cannot resize; the details
        // (the sale's lines) are the row details, shown by the style above.
        dataGrid.Columns.Add(new DataGridTemplateColumn { DisplayIndex = 0, CanUserResize = false,
            CellTemplate = new FuncDataTemplate<object>((_, _) => BuildDetailsExpanderButton()) });
        // Each row's details content is built by BuildOperationDetails. The expander button in
        // column 0 comes from BuildDetailsExpanderButton.
        dataGrid.RowDetailsTemplate = new FuncDataTemplate<object>((_, _) => BuildOperationDetails());
        // Visible here only lets the style above decide. A row whose item has IsDetailsVisible
        // false still shows no details.
        dataGrid.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Visible;

        // Display index 1 with a minimum width of 95. The raw OperationNumber is shown through the
        // DocNumberToString converter found in this view's resources.
        var saleColumn = CreateTextColumn(1, 95, new Binding("OperationNumber", BindingMode.OneWay)
        {
            Converter = this.FindResource("DocNumberToString") as IValueConverter
        }, "strSale");
        // For example, this path becomes a binding to "DocumentsTableView.AcctColumnWidth" with
        // Source set to this view.
        AddColumnWidthBehaviour(saleColumn, "$parent[UserControl].DocumentsTableView.AcctColumnWidth");
        dataGrid.Columns.Add(saleColumn);

        var dateColumn = CreateTextColumn(2, 100, new Binding("OperationDate", BindingMode.OneWay)
        {
            Converter = this.FindResource("DateToString") as IValueConverter
        }, "strDate");
        dateColumn.CellStyleClasses.Add("centerTextAligment");
        AddColumnWidthBehaviour(dateColumn, "$parent[UserControl].DocumentsTableView.DateColumnWidth");
        dataGrid.Columns.Add(dateColumn);

        var customerColumn = CreateTextColumn(3, 150, new Binding("ClientName", BindingMode.OneWay), "strCustomer");
        // Star width with no width behaviour, so the customer column takes whatever width the
        // other columns leave, never dropping below 150.
        customerColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
        dataGrid.Columns.Add(customerColumn);

        var cityColumn = CreateTextColumn(4, 70, new Binding("ClientCity", BindingMode.TwoWay), "strCity");
        // Shown only while DocumentsTableView.IsCityChecked is true. That is the same flag the
        // "strCity" header menu item writes TwoWay, so unchecking it hides this column.
        cityColumn.Bind(DataGridColumn.IsVisibleProperty, ViewBinding("$parent[UserControl].DocumentsTableView.IsCityChecked", BindingMode.OneWay));
        AddColumnWidthBehaviour(cityColumn, "$parent[UserControl].DocumentsTableView.CityColumnWidth");
        dataGrid.Columns.Add(cityColumn);

        var addressColumn = CreateTextColumn(5, 90, new Binding("ClientAddress", BindingMode.TwoWay), "strAddress");
        addressColumn.Bind(DataGridColumn.IsVisibleProperty, ViewBinding("$parent[UserControl].DocumentsTableView.IsAddressChecked", BindingMode.OneWay));
        AddColumnWidthBehaviour(addressColumn, "$parent[UserControl].DocumentsTableView.AddressColumnWidth");
        dataGrid.Columns.Add(addressColumn);

        var phoneColumn = CreateTextColumn(6, 90, new Binding("ClientPhone", BindingMode.TwoWay), "strPhone");
        phoneColumn.Bind(DataGridColumn.IsVisibleProperty, ViewBinding("$parent[UserControl].DocumentsTableView.IsPhoneChecked", BindingMode.OneWay));
        AddColumnWidthBehaviour(phoneColumn, "$parent[UserControl].DocumentsTableView.PhoneColumnWidth");
        dataGrid.Columns.Add(phoneColumn);

        // Amount is bound without a converter and right-aligned through the cell style class.
        var amountColumn = CreateTextColumn(7, 66, new Binding("Amount", BindingMode.OneWay), "strSum");
        amountColumn.CellStyleClasses.Add("rightTextAligment");
        AddColumnWidthBehaviour(amountColumn, "$parent[UserControl].DocumentsTableView.AmountColumnWidth");
        dataGrid.Columns.Add(amountColumn);

        var documentNumberColumn = CreateTextColumn(8, 100, new Binding("DocumentNumber", BindingMode.OneWay), "strDocuments");
        AddColumnWidthBehaviour(documentNumberColumn, "$parent[UserControl].DocumentsTableView.DocumentNumberColumnWidth");
        dataGrid.Columns.Add(documentNumberColumn);

        // The document date arrives already formatted as DocumentDateString, so no converter is
        // attached, unlike the sale date at index 2.
        var documentDateColumn = CreateTextColumn(9, 100, new Binding("DocumentDateString", BindingMode.OneWay), "strDate");
        documentDateColumn.CellStyleClasses.Add("centerTextAligment");
        AddColumnWidthBehaviour(documentDateColumn, "$parent[UserControl].DocumentsTableView.DocumentDateColumnWidth");
        dataGrid.Columns.Add(documentDateColumn);

        return dataGrid;
    }

    /// <summary>
    /// A check item for the header menu. Its IsChecked is bound TwoWay through ViewBinding, so
    /// clicking it writes the flag on this view's DocumentsTableView.
    /// </summary>
    private CheckedMenuItem CreateColumnMenuItem(string textKey, string isCheckedPath)
    {
        var menuItem = new CheckedMenuItem { LocalizeTextKey = textKey };
        menuItem.Bind(CheckedMenuItem.IsCheckedProperty, ViewBinding(isCheckedPath, BindingMode.TwoWay));
        return menuItem;
    }

    /// <summary>
    /// Sets only the minimum width, leaving Width at the column default. The header is a localized
    /// AxisTextBlock built from headerKey.
    /// </summary>
    private DataGridTextColumn CreateTextColumn(int displayIndex, double minWidth, Binding binding, string headerKey)
    {
        return new DataGridTextColumn
        {
            DisplayIndex = displayIndex,
            MinWidth = minWidth,
            Binding = binding,
            Header = new AxisTextBlock { LocalizeTextKey = headerKey }
        };
    }

    /// <summary>
    /// Attaches a fresh behaviour to the column's Interaction behaviours. The behaviour's
    /// ColumnWidth is bound, in the default binding mode, to the view property named by widthPath.
    /// </summary>
    private void AddColumnWidthBehaviour(DataGridColumn column, string widthPath)
    {
        var behaviour = new AttachedToVisualTreeSetDataGridColumnWidthBehaviour();
        behaviour.Bind(AttachedToVisualTreeSetDataGridColumnWidthBehaviour.ColumnWidthProperty, ViewBinding(widthPath));
        Interaction.GetBehaviors(column).Add(behaviour);
    }

    /// <summary>
    /// A bordered caption whose text is looked up from textKey. It is used for the document, deal
    /// and customer section headings.
    /// </summary>
    private Border CreateSeparator(string textKey)
    {
        var separator = new Border();
        separator.Classes.Add("separatorContainer");

        var label = new AxisTextBlock { LocalizeTextKey = textKey };
        label.Classes.Add("separatorContainerLabel");
        separator.Child = label;

        return separator;
    }

    /// <summary>
    /// Six rows: document fields (0), deal caption (1), deal fields (2), customer caption (3),
    /// customer fields (4) and print footer (5). Only row 4 is star-sized and wrapped in a
    /// ScrollViewer, so when height is short only the customer block scrolls.
    /// </summary>
    private Grid CreateAdditionalContent()
    {
        var additionalGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto,*,Auto") };

        additionalGrid.Children.Add(CreateDocumentDataGrid());

        var dealSeparator = CreateSeparator("strDealData");
        Grid.SetRow(dealSeparator, 1);
        additionalGrid.Children.Add(dealSeparator);

        additionalGrid.Children.Add(CreateDealDataGrid());

        var customerSeparator = CreateSeparator("strCustomerData");
        Grid.SetRow(customerSeparator, 3);
        additionalGrid.Children.Add(customerSeparator);

        var customerScroll = new ScrollViewer();
        Grid.SetRow(customerScroll, 4);
        customerScroll.Content = CreateCustomerDataGrid();
        additionalGrid.Children.Add(customerScroll);

        additionalGrid.Children.Add(CreateFooter());

        return additionalGrid;
    }

    /// <summary>
    /// Four label and value pairs: number, date, issuer and recipient. Labels sit in the Auto
    /// column and editors in the star column.
    /// </summary>
    private Grid CreateDocumentDataGrid()
    {
        var documentGrid = new Grid
        {
            RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto"),
            ColumnDefinitions = new ColumnDefinitions("Auto,*")
        };
        Grid.SetRow(documentGrid, 0);
        documentGrid.Classes.Add("additionalContentGrid");

        documentGrid.Children.Add(CreateLabel("strNumber", 0));

        var documentNumber = new AxisTextBox();
        Grid.SetRow(documentNumber, 0);
        Grid.SetColumn(documentNumber, 1);
        documentNumber.LocalizePlaceholderKey = "strFillField";
        documentNumber.ExplanationKey = "EnterDocumentNumber";
        // The number can be edited only while no document exists, which is the same
        // "!DocumentExist" rule the other document fields use.
        documentNumber.Bind(InputElement.IsEnabledProperty, new Binding("!DocumentExist", BindingMode.OneWay));
        // The allowed characters and the maximum length are read once from this view's
        // DocumentFieldsData. Later changes to them do not reach this box.
        documentNumber.Bind(AxisTextBox.InputDataCheckerProperty, ViewBinding("$parent[UserControl].DocumentFieldsData.AllowedDocumentNumberCharacters", BindingMode.OneTime));
        documentNumber.Bind(TextBox.MaxLengthProperty, ViewBinding("$parent[UserControl].DocumentFieldsData.DocumentNumberMaxLength", BindingMode.OneTime));
        documentNumber.Classes.Add("documentParameters");
        // The box's Text has no direct binding. The value reaches the view model's DocumentNumber
        // only through this behaviour, whose Text is bound via the text box's own DataContext.
        var lostFocusBehavior = new LostFocusUpdateTextBindingBehavior();
        lostFocusBehavior.Bind(LostFocusUpdateTextBindingBehavior.TextProperty, new Binding("DataContext.DocumentNumber") { Source = documentNumber });
        Interaction.GetBehaviors(documentNumber).Add(lostFocusBehavior);
        documentGrid.Children.Add(documentNumber);

        documentGrid.Children.Add(CreateLabel("strDate", 1));
        // Row 1, column 1. The date is editable only while DocumentExist is false.
        documentGrid.Children.Add(CreateDatePicker(1, 1, "DocumentDate", "SelectDocumentDate", "!DocumentExist"));

        documentGrid.Children.Add(CreateLabel("strIssuer", 2));
        documentGrid.Children.Add(CreateParameterTextBox(2, "DocumentDrafter", "EnterDocumentPreparer", "$parent[UserControl].DocumentFieldsData.DrafterNameMaxLength"));

        documentGrid.Children.Add(CreateLabel("strRecipient", 3));
        documentGrid.Children.Add(CreateParameterTextBox(3, "DocumentReceiver", "EnterDocumentReceiver", "$parent[UserControl].DocumentFieldsData.RecipientNameMaxLength"));

        return documentGrid;
    }

    /// <summary>
    /// Placed in row 2 of the additional grid, under the deal caption. Like the document fields,
    /// every editor here is locked once a document exists.
    /// </summary>
    private Grid CreateDealDataGrid()
    {
        var dealGrid = new Grid
        {
            RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto"),
            ColumnDefinitions = new ColumnDefinitions("Auto,*")
        };
        Grid.SetRow(dealGrid, 2);
        dealGrid.Classes.Add("additionalContentGrid");

        dealGrid.Children.Add(CreateLabel("strDealLocation", 0));
        dealGrid.Children.Add(CreateParameterTextBox(0, "DealPlace", "EnterDocumentPlace", "$parent[UserControl].DocumentFieldsData.DealPlaceMaxLength"));

        dealGrid.Children.Add(CreateLabel("strDate", 1));
        dealGrid.Children.Add(CreateDatePicker(1, 1, "DealDateTime", "SelectDocumentDateDeal", "!DocumentExist"));

        dealGrid.Children.Add(CreateLabel("strDescription", 2));
        dealGrid.Children.Add(CreateParameterTextBox(2, "DocumentDescription", "EnterDocumentDescription", "$parent[UserControl].DocumentFieldsData.DocumentDescriptionMaxLength"));

        dealGrid.Children.Add(CreateLabel("strNote", 3));
        dealGrid.Children.Add(CreateParameterTextBox(3, "DocumentNote", "EnterDocumentNote", "$parent[UserControl].DocumentFieldsData.DocumentNoteMaxLength"));

        return dealGrid;
    }

    /// <summary>
    /// IsEnabled false on the whole grid disables every customer box. Together with their OneWay
    /// bindings, the customer data is display-only.
    /// </summary>
    private Grid CreateCustomerDataGrid()
    {
        var customerGrid = new Grid
        {
            RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto,Auto,Auto,Auto"),
            ColumnDefinitions = new ColumnDefinitions("Auto,*"),
            IsEnabled = false
        };
        customerGrid.Classes.Add("additionalContentGrid");

        customerGrid.Children.Add(CreateLabel("strTaxNumber", 0));
        customerGrid.Children.Add(CreateCustomerTextBox(0, "CustomerTaxNumber"));

        customerGrid.Children.Add(CreateLabel("strVATNumber", 1));
        customerGrid.Children.Add(CreateCustomerTextBox(1, "CustomerVATNumber"));

        customerGrid.Children.Add(CreateLabel("strCompanyName", 2));
        customerGrid.Children.Add(CreateCustomerTextBox(2, "CustomerName"));

        customerGrid.Children.Add(CreateLabel("strPrincipal", 3));
        customerGrid.Children.Add(CreateCustomerTextBox(3, "CustomerPrincipal"));

        customerGrid.Children.Add(CreateLabel("strCity", 4));
        customerGrid.Children.Add(CreateCustomerTextBox(4, "CustomerCity"));

        customerGrid.Children.Add(CreateLabel("strAddress", 5));
        customerGrid.Children.Add(CreateCustomerTextBox(5, "CustomerAddress"));

        customerGrid.Children.Add(CreateLabel("strPhone", 6));
        customerGrid.Children.Add(CreateCustomerTextBox(6, "CustomerPhone"));

        return customerGrid;
    }

    /// <summary>
    /// The two star columns around the Auto column center the print button.
    /// </summary>
    private Grid CreateFooter()
    {
        var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,*") };
        Grid.SetRow(footerGrid, 5);
        footerGrid.Classes.Add("operationFooter");

        var printButton = new ExecutionButton();
        Grid.SetColumn(printButton, 1);
        printButton.LocalizeTextKey = "strPrint";
        // The gesture is parsed from "Ctrl + P", and the tooltip shows that same text.
        printButton.HotKey = KeyGesture.Parse("Ctrl + P");
        ToolTip.SetTip(printButton, "Ctrl + P");
        printButton.Bind(ExecutionButton.CommandProperty, new Binding("PrintCommand"));
        printButton.ExplanationKey = "PrepareAndPrintInvoice";
        printButton.Classes.Add("documentButton");
        footerGrid.Children.Add(printButton);

        return footerGrid;
    }

    /// <summary>
    /// Puts a localized label in column 0 of the given row, styled as a data label.
    /// </summary>
    private AxisTextBlock CreateLabel(string textKey, int row)
    {
        var label = new AxisTextBlock();
        Grid.SetRow(label, row);
        Grid.SetColumn(label, 0);
        label.LocalizeTextKey = textKey;
        label.Classes.Add("documentsDataLabel");
        return label;
    }

    /// <summary>
    /// isEnabledPath may begin with "!" for Avalonia's negation. For example, "!DocumentExist"
    /// enables the picker only when DocumentExist is false, while "DateFilter.IsCustomPeriodEnable"
    /// enables it when that flag is true.
    /// </summary>
    private AxisDatePicker CreateDatePicker(int row, int column, string datePath, string explanationKey, string isEnabledPath)
    {
        var datePicker = new AxisDatePicker();
        Grid.SetRow(datePicker, row);
        Grid.SetColumn(datePicker, column);
        datePicker.Bind(AxisDatePicker.SelectedDateProperty, new Binding(datePath, BindingMode.TwoWay));
        datePicker.ExplanationKey = explanationKey;
        datePicker.Bind(InputElement.IsEnabledProperty, new Binding(isEnabledPath, BindingMode.OneWay));
        return datePicker;
    }

    /// <summary>
    /// Text is bound TwoWay to textPath, enabled only while DocumentExist is false. The maximum
    /// length is read once through ViewBinding from a DocumentFieldsData property named by
    /// maxLengthPath.
    /// </summary>
    private AxisTextBox CreateParameterTextBox(int row, string textPath, string explanationKey, string maxLengthPath)
    {
        var textBox = new AxisTextBox();
        Grid.SetRow(textBox, row);
        Grid.SetColumn(textBox, 1);
        textBox.Bind(TextBox.TextProperty, new Binding(textPath, BindingMode.TwoWay));
        textBox.LocalizePlaceholderKey = "strFillField";
        textBox.ExplanationKey = explanationKey;
        textBox.Bind(InputElement.IsEnabledProperty, new Binding("!DocumentExist", BindingMode.OneWay));
        textBox.Bind(TextBox.MaxLengthProperty, ViewBinding(maxLengthPath, BindingMode.OneTime));
        textBox.Classes.Add("documentParameters");
        return textBox;
    }

    /// <summary>
    /// A plain TextBox bound OneWay, so edits never flow back. It stays disabled through its parent
    /// customer grid.
    /// </summary>
    private TextBox CreateCustomerTextBox(int row, string textPath)
    {
        var textBox = new TextBox();
        Grid.SetRow(textBox, row);
        Grid.SetColumn(textBox, 1);
        textBox.Bind(TextBox.TextProperty, new Binding(textPath, BindingMode.OneWay));
        textBox.Classes.Add("documentParameters");
        return textBox;
    }
}
