/*
 * Builds the document view's visual tree in code: a root grid holds an operation container and a
 * content host bound to PrintView. The container's work area puts a filter header (period list,
 * from/to date pickers, search box) above a data grid of operations. Its additional area holds the
 * document fields, the deal fields, a read-only customer block and a print button. Most controls
 * bind to the DataContext by path. Column visibility, column widths, maximum lengths and the
 * header menu's check states instead bind through CreateViewBinding to properties of this view.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;
using Avalonia.Xaml.Interactivity;
using AvaloniaControls11.Behaviour;
using AvaloniaControls11.Controls.Buttons;
using AvaloniaControls11.Controls.Containers;
using AvaloniaControls11.Controls.Extensions;
using System;
using System.Linq;
using DatePicker = AvaloniaControls11.Controls.Calendar.DatePicker;

namespace AxisUnoUI.Views;

public partial class DocumentView : UserControl
{
    /// <summary>
    /// Registers the style sheet and the three converters, then builds the root grid. The
    /// converters must be in Resources before CreateOperationContainer runs, because
    /// CreateDocumentsGrid reads "DocNumberToString" and "DateToString" from Resources by key while
    /// it builds its columns. The print host goes into the same grid cell after the container, so
    /// whatever PrintView supplies is drawn over the operation layout.
    /// </summary>
    private void InitializeComponent()
    {
        Styles.Add(new StyleInclude(new Uri("avares://AxisUnoUI/Views/Documents/DocumentView.axaml"))
        {
            Source = new Uri("/Styles/StandartStyle.axaml", UriKind.Relative)
        });

        Resources.Add("DocNumberToString", CreateDocNumberToStringConverter());
        Resources.Add("DateToString", CreateDateToStringConverter());
        Resources.Add("DoubleToString", CreateDoubleToStringConverter());

        var root = new Grid();
        root.Children.Add(CreateOperationContainer());

        var printHost = new ContentControl();
        printHost.Bind(ContentControl.ContentProperty, new Binding("PrintView", BindingMode.OneWay));
        root.Children.Add(printHost);

        Content = root;
        NameScope.SetNameScope(this, new NameScope());
    }

    /// <summary>
    /// Fills the container's four slots: the title row, the work area with filters and the grid, a
    /// "strDocumentData" separator as the additional title, and the detail panel. The close command
    /// comes from the DataContext's CloseViewCommand.
    /// </summary>
    private Control CreateOperationContainer()
    {
        var container = new OperationContainer();
        container.Bind(OperationContainer.ViewCloseCommandProperty, new Binding("CloseViewCommand"));
        container.TitleContent = CreateTitle();
        container.WorkContent = CreateWorkContent();
        container.AdditionalTitleContent = CreateSeparator("strDocumentData");
        container.AdditionalContent = CreateAdditionalContent();
        return container;
    }

    /// <summary>
    /// Two auto-sized columns: the localized title, whose key comes from the DataContext's Title,
    /// and a refresh button bound to RefreshItemsListCommand.
    /// </summary>
    private static Control CreateTitle()
    {
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto") };

        var title = new AxisTextBlock();
        Grid.SetColumn(title, 0);
        title.Bind(AxisTextBlock.LocalizeTextKeyProperty, new Binding("Title"));
        title.Classes.Add("operationTitle");
        grid.Children.Add(title);

        var refreshButton = new Button();
        Grid.SetColumn(refreshButton, 1);
        refreshButton.Bind(Button.CommandProperty, new Binding("RefreshItemsListCommand"));
        refreshButton.Classes.Add("refresh");
        grid.Children.Add(refreshButton);

        return grid;
    }

    private Control CreateWorkContent()
    {
        // Row 0 takes the header's natural height, and row 1 gives all remaining height to the
        // documents grid.
        var grid = new Grid { RowDefinitions = new RowDefinitions("Auto,*") };

        var header = CreateFilterHeader();
        Grid.SetRow(header, 0);
        grid.Children.Add(header);

        var dataGrid = CreateDocumentsGrid();
        Grid.SetRow(dataGrid, 1);
        grid.Children.Add(dataGrid);

        return grid;
    }

    private Control CreateFilterHeader()
    {
        // Five auto columns hold the period list and the "from" and "to" labels with their
        // pickers; the last star column gives the search box all remaining width.
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,Auto,Auto,*") };
        header.Classes.Add("documentsHeader");

        var periods = new AxisComboBox
        {
            LocalizePlaceholderKey = "strPeriod",
            ExplanationKey = "SelectOperationPeriod",
            ItemTemplate = CreatePeriodItemTemplate()
        };
        Grid.SetColumn(periods, 0);
        periods.Bind(ItemsControl.ItemsSourceProperty, new Binding("DateFilter.Periods", BindingMode.TwoWay));
        // The selected period is written back two-way to DateFilter.SelectedPeriod.
        periods.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("DateFilter.SelectedPeriod", BindingMode.TwoWay));
        periods.Classes.Add("filterPeriods");
        header.Children.Add(periods);

        header.Children.Add(CreateLabel("strFrom", 0, 1, "documentsHeaderLabel"));
        // Both pickers share one enable path, so the from and to dates are editable only together,
        // while DateFilter.IsCustomPeriodEnable is true.
        header.Children.Add(CreateDatePicker("DateFilter.DateFrom", "SelectOperationDateFrom", "DateFilter.IsCustomPeriodEnable", 0, 2));
        header.Children.Add(CreateLabel("strTo", 0, 3, "documentsHeaderLabel"));
        header.Children.Add(CreateDatePicker("DateFilter.DateTo", "SelectOperationDateTo", "DateFilter.IsCustomPeriodEnable", 0, 4));

        var search = new AxisTextBox
        {
            LocalizePlaceholderKey = "strSearch",
            ExplanationKey = "EnterSearchValue_Document"
        };
        Grid.SetColumn(search, 5);
        // Each edit of the search text is pushed two-way into FilterString, and the grid binds to
        // FilteredOperations rather than to a raw list.
        search.Bind(TextBox.TextProperty, new Binding("FilterString", BindingMode.TwoWay));
        search.Classes.Add("search");
        header.Children.Add(search);

        return header;
    }

    /// <summary>
    /// Builds the operations grid. Items come from FilteredOperations, and the selection goes back
    /// two-way to SelectedItem. Every column header gets a context menu for the optional columns,
    /// and each item controls whether its details show. Ten columns are added in display order, and
    /// most of them restore their width through a behaviour.
    /// </summary>
    private Control CreateDocumentsGrid()
    {
        var dataGrid = new AxisDataGrid();
        dataGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("FilteredOperations", BindingMode.OneWay));
        dataGrid.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
        dataGrid.Classes.Add("documentsDataGrid");

        // A style on every column header sets the same context menu, so right-clicking any header
        // offers the city, address and phone toggles.
        var headerStyle = new Style(x => x.OfType<DataGridColumnHeader>());
        headerStyle.Setters.Add(new Setter(Control.ContextMenuProperty, CreateColumnsMenu()));
        dataGrid.Styles.Add(headerStyle);

        var detailsStyle = new Style(x => x.OfType<DataGridDetailsPresenter>());
        // The binding is relative to the details presenter itself, so DataContext resolves to that
        // row's item, and its IsDetailsVisible decides whether the details show.
        detailsStyle.Setters.Add(new Setter(Visual.IsVisibleProperty,
            new Binding("DataContext.IsDetailsVisible", BindingMode.OneWay)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            }));
        dataGrid.Styles.Add(detailsStyle);

        // Unbound template column fixed at display index 0 with resizing off; its cell content
        // comes wholly from CreateFirstColumnCellTemplate.
        dataGrid.Columns.Add(new DataGridTemplateColumn
        {
            DisplayIndex = 0,
            CanUserResize = false,
            CellTemplate = CreateFirstColumnCellTemplate()
        });

        // OperationNumber passes through the DocNumberToString resource, so that resource must
        // already exist. The column width is restored from DocumentsTableView.AcctColumnWidth on
        // this view.
        var saleColumn = CreateTextColumn(1, 95d,
            new Binding("OperationNumber", BindingMode.OneWay) { Converter = (IValueConverter)Resources["DocNumberToString"] },
            "strSale");
        AddColumnWidthBehaviour(saleColumn, "AcctColumnWidth");
        dataGrid.Columns.Add(saleColumn);

        var dateColumn = CreateTextColumn(2, 100d,
            new Binding("OperationDate", BindingMode.OneWay) { Converter = (IValueConverter)Resources["DateToString"] },
            "strDate");
        dateColumn.CellStyleClasses.Add("centerTextAligment");
        AddColumnWidthBehaviour(dateColumn, "DateColumnWidth");
        dataGrid.Columns.Add(dateColumn);

        // Customer is the only column given a star width and no width behaviour, so it takes
        // whatever horizontal space the other columns leave, but never less than 150.
        var customerColumn = CreateTextColumn(3, 150d, new Binding("ClientName", BindingMode.OneWay), "strCustomer");
        customerColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
        dataGrid.Columns.Add(customerColumn);

        var cityColumn = CreateTextColumn(4, 70d, new Binding("ClientCity", BindingMode.TwoWay), "strCity");
        // Visibility reads DocumentsTableView.IsCityChecked one-way. The header menu item from
        // CreateColumnsMenu writes the same property two-way, and that is how the toggle reaches
        // the column.
        cityColumn.Bind(DataGridColumn.IsVisibleProperty, CreateViewBinding("DocumentsTableView.IsCityChecked", BindingMode.OneWay));
        AddColumnWidthBehaviour(cityColumn, "CityColumnWidth");
        dataGrid.Columns.Add(cityColumn);

        var addressColumn = CreateTextColumn(5, 90d, new Binding("ClientAddress", BindingMode.TwoWay), "strAddress");
        addressColumn.Bind(DataGridColumn.IsVisibleProperty, CreateViewBinding("DocumentsTableView.IsAddressChecked", BindingMode.OneWay));
        AddColumnWidthBehaviour(addressColumn, "AddressColumnWidth");
        dataGrid.Columns.Add(addressColumn);

        var phoneColumn = CreateTextColumn(6, 90d, new Binding("ClientPhone", BindingMode.TwoWay), "strPhone");
        phoneColumn.Bind(DataGridColumn.IsVisibleProperty, CreateViewBinding("DocumentsTableView.IsPhoneChecked", BindingMode.OneWay));
        AddColumnWidthBehaviour(phoneColumn, "PhoneColumnWidth");
        dataGrid.Columns.Add(phoneColumn);

        // Amount is bound without a converter and is right-aligned only through its style class.
        var amountColumn = CreateTextColumn(7, 66d, new Binding("Amount", BindingMode.OneWay), "strSum");
        amountColumn.CellStyleClasses.Add("rightTextAligment");
        AddColumnWidthBehaviour(amountColumn, "AmountColumnWidth");
        dataGrid.Columns.Add(amountColumn);

        var documentNumberColumn = CreateTextColumn(8, 100d, new Binding("DocumentNumber", BindingMode.OneWay), "strDocuments");
        AddColumnWidthBehaviour(documentNumberColumn, "DocumentNumberColumnWidth");
        dataGrid.Columns.Add(documentNumberColumn);

        // Shares the "strDate" header key with the column at index 2. This column binds
        // DocumentDateString directly instead of converting a date.
        var documentDateColumn = CreateTextColumn(9, 100d, new Binding("DocumentDateString", BindingMode.OneWay), "strDate");
        documentDateColumn.CellStyleClasses.Add("centerTextAligment");
        AddColumnWidthBehaviour(documentDateColumn, "DocumentDateColumnWidth");
        dataGrid.Columns.Add(documentDateColumn);

        // Row details use the template from CreateRowDetailsTemplate; the presenter style above
        // decides per row whether they are visible.
        dataGrid.RowDetailsTemplate = CreateRowDetailsTemplate();

        return dataGrid;
    }

    /// <summary>
    /// Only three columns can be toggled. Each entry binds its check state to the same
    /// DocumentsTableView flag that the matching column's IsVisible reads.
    /// </summary>
    private ContextMenu CreateColumnsMenu()
    {
        return new ContextMenu
        {
            ItemsSource = new object[]
            {
                CreateColumnMenuItem("strCity", "IsCityChecked"),
                CreateColumnMenuItem("strAddress", "IsAddressChecked"),
                CreateColumnMenuItem("strPhone", "IsPhoneChecked")
            }
        };
    }

    /// <summary>
    /// The property name is appended to "DocumentsTableView.", so passing "IsCityChecked" gives the
    /// path DocumentsTableView.IsCityChecked on this view.
    /// </summary>
    private CheckedMenuItem CreateColumnMenuItem(string textKey, string checkedProperty)
    {
        var item = new CheckedMenuItem { LocalizeTextKey = textKey };
        item.Bind(CheckedMenuItem.IsCheckedProperty, CreateViewBinding("DocumentsTableView." + checkedProperty, BindingMode.TwoWay));
        return item;
    }

    /// <summary>
    /// The header is a localized text block. MinWidth limits how narrow the user can drag the
    /// column, and DisplayIndex fixes its initial position.
    /// </summary>
    private static DataGridTextColumn CreateTextColumn(int displayIndex, double minWidth, Binding binding, string headerKey)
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
    /// The behaviour's ColumnWidth is bound in the default mode to DocumentsTableView plus the
    /// given name. For example, "DateColumnWidth" gives DocumentsTableView.DateColumnWidth.
    /// </summary>
    private void AddColumnWidthBehaviour(DataGridColumn column, string widthProperty)
    {
        var behaviour = new AttachedToVisualTreeSetDataGridColumnWidthBehaviour();
        behaviour.Bind(AttachedToVisualTreeSetDataGridColumnWidthBehaviour.ColumnWidthProperty,
            CreateViewBinding("DocumentsTableView." + widthProperty));
        Interaction.GetBehaviors(column).Add(behaviour);
    }

    private Control CreateAdditionalContent()
    {
        // Six rows: document fields, deal separator, deal fields, customer separator, a star row
        // for the scrollable customer block, and the print footer at the bottom.
        var grid = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto,*,Auto") };

        var documentData = CreateFieldsGrid(4);
        Grid.SetRow(documentData, 0);
        documentData.Children.Add(CreateLabel("strNumber", 0, 0, "documentsDataLabel"));
        documentData.Children.Add(CreateDocumentNumberBox());
        documentData.Children.Add(CreateLabel("strDate", 1, 0, "documentsDataLabel"));
        // This picker and the document text fields are enabled through the negated path
        // "!DocumentExist", so they accept input only while DocumentExist is false.
        documentData.Children.Add(CreateDatePicker("DocumentDate", "SelectDocumentDate", "!DocumentExist", 1, 1));
        documentData.Children.Add(CreateLabel("strIssuer", 2, 0, "documentsDataLabel"));
        documentData.Children.Add(CreateDocumentTextBox("DocumentDrafter", "EnterDocumentPreparer", "DrafterNameMaxLength", 2));
        documentData.Children.Add(CreateLabel("strRecipient", 3, 0, "documentsDataLabel"));
        documentData.Children.Add(CreateDocumentTextBox("DocumentReceiver", "EnterDocumentReceiver", "RecipientNameMaxLength", 3));
        grid.Children.Add(documentData);

        var dealSeparator = CreateSeparator("strDealData");
        Grid.SetRow(dealSeparator, 1);
        grid.Children.Add(dealSeparator);

        var dealData = CreateFieldsGrid(4);
        Grid.SetRow(dealData, 2);
        dealData.Children.Add(CreateLabel("strDealLocation", 0, 0, "documentsDataLabel"));
        dealData.Children.Add(CreateDocumentTextBox("DealPlace", "EnterDocumentPlace", "DealPlaceMaxLength", 0));
        dealData.Children.Add(CreateLabel("strDate", 1, 0, "documentsDataLabel"));
        dealData.Children.Add(CreateDatePicker("DealDateTime", "SelectDocumentDateDeal", "!DocumentExist", 1, 1));
        dealData.Children.Add(CreateLabel("strDescription", 2, 0, "documentsDataLabel"));
        dealData.Children.Add(CreateDocumentTextBox("DocumentDescription", "EnterDocumentDescription", "DocumentDescriptionMaxLength", 2));
        dealData.Children.Add(CreateLabel("strNote", 3, 0, "documentsDataLabel"));
        dealData.Children.Add(CreateDocumentTextBox("DocumentNote", "EnterDocumentNote", "DocumentNoteMaxLength", 3));
        grid.Children.Add(dealData);

        var customerSeparator = CreateSeparator("strCustomerData");
        Grid.SetRow(customerSeparator, 3);
        grid.Children.Add(customerSeparator);

        // The whole customer grid is disabled and its boxes bind one-way, so customer data is
        // shown here but not edited. It gets no Grid.Row because the ScrollViewer wrapping it is
        // placed in row 4.
        var customerData = CreateFieldsGrid(7);
        customerData.IsEnabled = false;
        customerData.Children.Add(CreateLabel("strTaxNumber", 0, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerTaxNumber", 0));
        customerData.Children.Add(CreateLabel("strVATNumber", 1, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerVATNumber", 1));
        customerData.Children.Add(CreateLabel("strCompanyName", 2, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerName", 2));
        customerData.Children.Add(CreateLabel("strPrincipal", 3, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerPrincipal", 3));
        customerData.Children.Add(CreateLabel("strCity", 4, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerCity", 4));
        customerData.Children.Add(CreateLabel("strAddress", 5, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerAddress", 5));
        customerData.Children.Add(CreateLabel("strPhone", 6, 0, "documentsDataLabel"));
        customerData.Children.Add(CreateCustomerTextBox("CustomerPhone", 6));

        // Row 4 is the star row, so the seven customer fields scroll when the panel is too short
        // to show them all.
        var customerScroll = new ScrollViewer { Content = customerData };
        Grid.SetRow(customerScroll, 4);
        grid.Children.Add(customerScroll);

        // Equal star columns on both sides center the print button in the middle auto column.
        var footer = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,*") };
        Grid.SetRow(footer, 5);
        footer.Classes.Add("operationFooter");

        // HotKey and the tooltip are set separately, and the tooltip is a fixed string, so
        // changing the gesture does not update it.
        var printButton = new ExecutionButton
        {
            LocalizeTextKey = "strPrint",
            HotKey = KeyGesture.Parse("Ctrl + P"),
            ExplanationKey = "PrepareAndPrintInvoice"
        };
        Grid.SetColumn(printButton, 1);
        ToolTip.SetTip(printButton, "Ctrl + P");
        printButton.Bind(ExecutionButton.CommandProperty, new Binding("PrintCommand"));
        printButton.Classes.Add("documentButton");
        footer.Children.Add(printButton);
        grid.Children.Add(footer);

        return grid;
    }

    /// <summary>
    /// Builds the row string by repeating "Auto"; for example, rowCount 4 gives
    /// "Auto,Auto,Auto,Auto". Column 0 holds labels at their natural width, and column 1 gives each
    /// field the rest.
    /// </summary>
    private static Grid CreateFieldsGrid(int rowCount)
    {
        var grid = new Grid
        {
            RowDefinitions = new RowDefinitions(string.Join(",", Enumerable.Repeat("Auto", rowCount))),
            ColumnDefinitions = new ColumnDefinitions("Auto,*")
        };
        grid.Classes.Add("additionalContentGrid");
        return grid;
    }

    /// <summary>
    /// Wraps a localized caption in a styled border. It serves both as the container's additional
    /// title and as the divider between field groups.
    /// </summary>
    private static Border CreateSeparator(string textKey)
    {
        var label = new AxisTextBlock { LocalizeTextKey = textKey };
        label.Classes.Add("separatorContainerLabel");

        var border = new Border { Child = label };
        border.Classes.Add("separatorContainer");
        return border;
    }

    private static AxisTextBlock CreateLabel(string textKey, int row, int column, string styleClass)
    {
        var label = new AxisTextBlock { LocalizeTextKey = textKey };
        Grid.SetRow(label, row);
        Grid.SetColumn(label, column);
        label.Classes.Add(styleClass);
        return label;
    }

    /// <summary>
    /// The date is bound two-way to datePath. enabledPath may carry the "!" negation prefix, as
    /// "!DocumentExist" does for the document fields.
    /// </summary>
    private static DatePicker CreateDatePicker(string datePath, string explanationKey, string enabledPath, int row, int column)
    {
        var datePicker = new DatePicker { ExplanationKey = explanationKey };
        Grid.SetRow(datePicker, row);
        Grid.SetColumn(datePicker, column);
        datePicker.Bind(DatePicker.SelectedDateProperty, new Binding(datePath, BindingMode.TwoWay));
        datePicker.Bind(InputElement.IsEnabledProperty, new Binding(enabledPath, BindingMode.OneWay));
        return datePicker;
    }

    /// <summary>
    /// Unlike the other document fields, this box has no direct Text binding. Its text goes through
    /// a LostFocusUpdateTextBindingBehavior bound to DataContext.DocumentNumber, using this view as
    /// the source.
    /// </summary>
    private AxisTextBox CreateDocumentNumberBox()
    {
        var textBox = new AxisTextBox
        {
            LocalizePlaceholderKey = "strFillField",
            ExplanationKey = "EnterDocumentNumber"
        };
        Grid.SetRow(textBox, 0);
        Grid.SetColumn(textBox, 1);
        textBox.Bind(InputElement.IsEnabledProperty, new Binding("!DocumentExist", BindingMode.OneWay));
        // Allowed characters and maximum length are read once from this view's DocumentFieldsData
        // when the binding first resolves.
        textBox.Bind(AxisTextBox.InputDataCheckerProperty,
            CreateViewBinding("DocumentFieldsData.AllowedDocumentNumberCharacters", BindingMode.OneTime));
        textBox.Bind(TextBox.MaxLengthProperty,
            CreateViewBinding("DocumentFieldsData.DocumentNumberMaxLength", BindingMode.OneTime));
        textBox.Classes.Add("documentParameters");

        var lostFocusBehavior = new LostFocusUpdateTextBindingBehavior();
        lostFocusBehavior.Bind(LostFocusUpdateTextBindingBehavior.TextProperty, new Binding("DataContext.DocumentNumber") { Source = this });
        Interaction.GetBehaviors(textBox).Add(lostFocusBehavior);

        return textBox;
    }

    private AxisTextBox CreateDocumentTextBox(string textPath, string explanationKey, string maxLengthProperty, int row)
    {
        var textBox = new AxisTextBox
        {
            LocalizePlaceholderKey = "strFillField",
            ExplanationKey = explanationKey
        };
        Grid.SetRow(textBox, row);
        Grid.SetColumn(textBox, 1);
        textBox.Bind(TextBox.TextProperty, new Binding(textPath, BindingMode.TwoWay));
        textBox.Bind(InputElement.IsEnabledProperty, new Binding("!DocumentExist", BindingMode.OneWay));
        // OneTime reads the maximum length only when the binding first resolves, so later changes
        // to DocumentFieldsData do not reach the box.
        textBox.Bind(TextBox.MaxLengthProperty,
            CreateViewBinding("DocumentFieldsData." + maxLengthProperty, BindingMode.OneTime));
        textBox.Classes.Add("documentParameters");
        return textBox;
    }

    /// <summary>
    /// Display-only field: a plain TextBox with no placeholder or maximum length, placed in column
    /// 1 of the given row.
    /// </summary>
    private static TextBox CreateCustomerTextBox(string textPath, int row)
    {
        var textBox = new TextBox();
        Grid.SetRow(textBox, row);
        Grid.SetColumn(textBox, 1);
        // One-way, so the disabled customer block only mirrors the DataContext values.
        textBox.Bind(TextBox.TextProperty, new Binding(textPath, BindingMode.OneWay));
        textBox.Classes.Add("documentParameters");
        return textBox;
    }

    /// <summary>
    /// The source is this view, not the DataContext, so paths like "DocumentsTableView.IsCityChecked"
    /// resolve on it; columns, behaviours and the header context menu have no tree to find it in.
    /// Default mode leaves the direction to the target property.
    /// </summary>
    private Binding CreateViewBinding(string path, BindingMode mode = BindingMode.Default)
    {
        return new Binding(path, mode) { Source = this };
    }
}
