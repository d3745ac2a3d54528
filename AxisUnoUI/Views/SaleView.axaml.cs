using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Extensions;
using AxisInfrastructure;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.ViewHelpers;
using AxisInfrastructure.ViewModels.Operations;
using AxisUnoUI.Enums;
using AxisUnoUI.ViewModels;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.DeviceService.Enums;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using AxisInfrastructure.Events;
using Infrastructure.Enums.AxisUno;
using AxisInfrastructure.ViewModels;

namespace AxisUnoUI.Views
{
    public class SaleView : UserControl
    {
        #region [ Properties - Fields ]

        /// <summary>
        /// Defaults to false, is not inherited and binds one-way by default.
        /// </summary>
        public static readonly StyledProperty<bool> IsItemsActiveProperty =
            AvaloniaProperty.Register<SaleView, bool>(nameof(IsItemsActive), false, false, BindingMode.OneWay);

        /// <summary>
        /// A data context of this control.
        /// </summary>
        private readonly OperationViewModel<ESerializationGroups, EScalesModels>? dataContext;

        /// <summary>
        /// А scanning service.
        /// </summary>
        private readonly IScanService scanningService;

        /// <summary>
        /// An event service.
        /// </summary>
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// A validation service.
        /// </summary>
        private readonly IValidationService validationService;

        /// <summary>
        /// A logger service.
        /// </summary>
        private readonly ILoggerService loggerService;

        /// <summary>
        /// A selected orders table cell.
        /// </summary>
        private TextBox? ordersTableCell = null;

        /// <summary>
        /// Disposed when the view leaves the visual tree.
        /// </summary>
        private IDisposable? textPropertySubsriber = null;
        /// <summary>
        /// A sale partner active textbox.
        /// </summary>
        private TextBox? activeOperationPartnerTextBox = null;
        /// <summary>
        /// A search items textbox.
        /// </summary>
        private TextBox? searchItemTextBox = null;

        /// <summary>
        /// A search partners textbox.
        /// </summary>
        private TextBox? searchPartnerTextBox = null;

        /// <summary>
        /// An orders list is being changed.
        /// </summary>
        private bool isOrdersListChanged = false;

        #endregion

        #region [ Controls ]

        /// <summary>
        /// Assigned by InitializeComponent. FindControl gives null when the layout has no control
        /// with that name.
        /// </summary>
        internal AxisTextBox PART_OperationPartnerTextBox;
        internal Button PART_LockOperationPartnerButton;
        internal AxisDataGrid PART_OrdersTable;
        internal ContextMenu SaleContextMenu;
        internal AxisTextBox TextBoxSearch;
        internal AxisDataGrid PART_ItemsTable;
        internal AxisDataGrid PART_PartnersTable;
        internal AxisComboBox ComboBoxEditItemType;
        internal AvaloniaControls11.Controls.ComboBoxes.InputComboBox PART_MeasuresList;
        internal AxisTextBox TextBoxEditPartnerPhone;
        internal ContentControl PART_PrintView;

        #endregion

        #region [ Data Classes ]

        /// <summary>
        /// Class for data of operation.
        /// </summary>
        public OperationFields OperationFieldsData { get; }

        /// <summary>
        /// Gets current «USN» state of company.
        /// </summary>
        public bool IsUSNVisible { get; protected set; }

        /// <summary>
        /// Class of view in orders table.
        /// </summary>
        public OdersTable<ESerializationGroups> OdersTableView { get; protected set; }

        /// <summary>
        /// Class of view in partners table.
        /// </summary>
        public PartnersTable<ESerializationGroups> PartnersTableView { get; }

        /// <summary>
        /// Class for data of partner serialization grouping.
        /// </summary>
        public GroupFields PartnersGroupFieldsData { get; }

        /// <summary>
        /// Class for data of partner.
        /// </summary>
        public CompanyFields PartnerFieldsData { get; }

        /// <summary>
        /// Class of view in items table.
        /// </summary>
        public ItemsTable<ESerializationGroups> ItemsTableView { get; }

        /// <summary>
        /// Class for data of item serialization grouping.
        /// </summary>
        public GroupFields ItemsGroupFieldsData { get; }

        /// <summary>
        /// Class for data of item.
        /// </summary>
        public ItemFields ItemFieldsData { get; }

        #endregion

        #region [ Data Properties ]

        /// <summary>
        /// A sale partner active textbox setter which subscibes events to scanning isn't empty textbox.
        /// </summary>
        public TextBox ActiveOperationPartnerTextBox
        {
            get => activeOperationPartnerTextBox;

            // The handler is removed only while a box is set and added only when the new box is
            // set. Reassigning a box therefore leaves exactly one subscription, and assigning null
            // leaves none.
            set
            {
                if (activeOperationPartnerTextBox != null)
                    scanningService.SendScannedDataEvent -= SetScannedPartnerData;

                activeOperationPartnerTextBox = value;

                if (activeOperationPartnerTextBox != null)
                    scanningService.SendScannedDataEvent += SetScannedPartnerData;
            }
        }

        /// <summary>
        /// A list of cell indexes which can be edited.
        /// </summary>
        public IList<int> EditableColumnsIndexes { get; } = new List<int> { 2 };

        /// <summary>
        /// An orders table cell: while it is edited, it takes what the scanner reads, its Enter and its text's search.
        /// </summary>
        public TextBox OrdersTableCell
        {
            get => ordersTableCell;
            set
            {
                if (ordersTableCell != null)
                {
                    scanningService.SendScannedDataEvent -= SetScannedOrdersData;
                    ordersTableCell.KeyDown -= TextBoxItemName_KeyDown;
                    textPropertySubsriber?.Dispose();
                }

                ordersTableCell = value;

                if (ordersTableCell != null)
                {
                    scanningService.SendScannedDataEvent += SetScannedOrdersData;
                    ordersTableCell.KeyDown += TextBoxItemName_KeyDown;
                    textPropertySubsriber = ordersTableCell.GetObservable(TextBox.TextProperty).Subscribe(SearchItemsByText);
                }
            }
        }

        /// <summary>
        /// A search items textbox setter which subscibes events to scanning isn't empty textbox.
        /// </summary>
        public TextBox SearchItemTextBox
        {
            get => searchItemTextBox;

            // Same pairing as the partner box, for item-search scans.
            set
            {
                if (searchItemTextBox != null)
                    scanningService.SendScannedDataEvent -= SetScannedEditableItemValue;

                searchItemTextBox = value;

                if (searchItemTextBox != null)
                    scanningService.SendScannedDataEvent += SetScannedEditableItemValue;
            }
        }

        /// <summary>
        /// A search partners textbox setter which subscibes events to scanning isn't empty textbox.
        /// </summary>
        public TextBox SearchPartnerTextBox
        {
            get => searchPartnerTextBox; 
            // Same pairing as the partner box, for partner-search scans.
            set
            {
                if (searchPartnerTextBox != null)
                    scanningService.SendScannedDataEvent -= SetScannedEditablePartnerValue;

                searchPartnerTextBox = value;

                if (searchPartnerTextBox != null)
                    scanningService.SendScannedDataEvent += SetScannedEditablePartnerValue;
            }
        }

        /// <summary>
        /// A items parts are active.
        /// </summary>
        public bool IsItemsActive
        {
            get => GetValue<bool>(IsItemsActiveProperty);
            set => SetValue<bool>(IsItemsActiveProperty, value);
        }

        /// <summary>
        /// Gets current view model.
        /// </summary>
        protected OperationViewModel<ESerializationGroups, EScalesModels> ViewModel => dataContext ?? throw new NullReferenceException();

        #endregion

        #region [ Init ]

        public SaleView()
        {
            OperationFieldsData = new();
            PartnersGroupFieldsData = new();
            PartnerFieldsData = new();
            ItemsGroupFieldsData = new();
            ItemFieldsData = new();

            // Must run before the ValidLastRowFunc assignment below, because it is what sets
            // PART_OrdersTable.
            InitializeComponent();

            dataContext = Locator.Current.GetRequiredService<SaleViewModel>();

            DataContext = dataContext;

            scanningService = Locator.Current.GetRequiredService<IScanService>();
            eventsAggregator = Locator.Current.GetRequiredService<IEventsAggregator>();
            validationService = Locator.Current.GetRequiredService<IValidationService>();
            loggerService = Locator.Current.GetRequiredService<ILoggerService>();

            // True only for Ukraine.
            IsUSNVisible = ViewModel.Country.EnumValue == Telbebex.CommonLibrary.Enums.CountryEnums.Ukraine;

            OdersTableView = new OdersTable<ESerializationGroups>(ViewModel.SerializationService, Telbebex.CommonLibrary.Enums.EOperTypes.Sale);
            // An order item whose item has Id 0 counts as a valid last row.
            PART_OrdersTable.ValidLastRowFunc = dataContext => (dataContext is IAxisOrderItem orderItem && orderItem.Item.Id == 0);
            PartnersTableView = new PartnersTable<ESerializationGroups>(dataContext.SerializationPartners);
            ItemsTableView = new ItemsTable<ESerializationGroups>(dataContext.SerializationItems);
        }

        /// <summary>
        /// Loads the layout of this control and finds its named parts.
        /// </summary>
        /// <param name="loadXaml">Whether the layout is loaded.</param>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            PART_OperationPartnerTextBox = this.FindControl<AxisTextBox>("PART_OperationPartnerTextBox");
            PART_LockOperationPartnerButton = this.FindControl<Button>("PART_LockOperationPartnerButton");
            PART_OrdersTable = this.FindControl<AxisDataGrid>("PART_OrdersTable");
            SaleContextMenu = this.FindControl<ContextMenu>("SaleContextMenu");
            TextBoxSearch = this.FindControl<AxisTextBox>("TextBoxSearch");
            PART_ItemsTable = this.FindControl<AxisDataGrid>("PART_ItemsTable");
            PART_PartnersTable = this.FindControl<AxisDataGrid>("PART_PartnersTable");
            ComboBoxEditItemType = this.FindControl<AxisComboBox>("ComboBoxEditItemType");
            PART_MeasuresList = this.FindControl<AvaloniaControls11.Controls.ComboBoxes.InputComboBox>("PART_MeasuresList");
            TextBoxEditPartnerPhone = this.FindControl<AxisTextBox>("TextBoxEditPartnerPhone");
            PART_PrintView = this.FindControl<ContentControl>("PART_PrintView");
        }

        #endregion

        #region [ Handled Events Override ]

        /// <summary>
        /// Handles an event that occurs when control was initialized and connected to visual tree to perform required setting up logic.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            // Paired with the removals on detach, so attaching again does not subscribe the
            // handlers twice.
            if (dataContext != null)
            {
                dataContext.ViewClosing += Dispose;
                dataContext.InvalidOrderRecord += DataContext_InvalidOrderRecord;
            }

            eventsAggregator.AddCallBack<OperationElementsStateChangedEventArgs>(OrdersListChanged);
            scanningService.SendScannedDataEvent += SetScannedItem;

            base.OnAttachedToVisualTree(e);
        }

        /// <summary>
        /// Handles an event that occurs when control was detached from visual tree to finishing logic.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            if (dataContext != null)
            {
                dataContext.ViewClosing -= Dispose;
                dataContext.InvalidOrderRecord -= DataContext_InvalidOrderRecord;
            }

            eventsAggregator.RemoveCallBack<OperationElementsStateChangedEventArgs>(OrdersListChanged);
            scanningService.SendScannedDataEvent -= SetScannedItem;

            // Removing a handler that is not subscribed has no effect, so these removals do not
            // depend on which scan handlers are attached.
            if (ActiveOperationPartnerTextBox != null)
                scanningService.SendScannedDataEvent -= SetScannedPartnerData;

            if (OrdersTableCell != null)
            {
                scanningService.SendScannedDataEvent -= SetScannedOrdersData;
                OrdersTableCell.KeyDown -= TextBoxItemName_KeyDown;
            }

            if (textPropertySubsriber != null)
                textPropertySubsriber.Dispose();

            if (SearchItemTextBox != null)
                scanningService.SendScannedDataEvent -= SetScannedEditableItemValue;

            if (SearchPartnerTextBox != null)
                scanningService.SendScannedDataEvent -= SetScannedEditablePartnerValue;

            base.OnDetachedFromVisualTree(e);
        }

        #endregion



        #region [ Control Events ]

        /// <summary>
        /// Focusing orders list actions by action mode.
        /// </summary>
        /// <param name="operationElementsStateChangedEvent">An event store event.</param>
        private void OrdersListChanged(OperationElementsStateChangedEventArgs operationElementsStateChangedEvent)
        {
            try
            {
                // While this flag is set, Enter in an order cell with several matching items does
                // not move focus to the items table, so the focus change made below is kept.
                isOrdersListChanged = true;

                switch (operationElementsStateChangedEvent.ElementState)
                {
                    // Last order item has empty item
                    case EOperationElementStates.EmptyStorage:
                        PART_OperationPartnerTextBox.Focus();
                        break;

                    // Sale store to be opened, there is no selected store
                    case EOperationElementStates.StorageIsFocussed:
                        if (!PART_OrdersTable.IsFocused)
                            PART_OrdersTable.Focus();

                        // EditableColumnsIndexes[0] is the column opened for editing throughout
                        // this view.
                        PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                        break;

                    // Focus on total in orders table
                    case EOperationElementStates.TotalSumFocuss:
                        PART_OrdersTable.ScrollToEnd();
                        break;

                    //  Order item record was added and searching is executing
                    case EOperationElementStates.OrderItemSearched:

                        // With a tracked editor its text is cleared. Otherwise the displayed cell
                        // text is cleared and editing starts only when the grid is not focused.
                        if (OrdersTableCell != null)
                            OrdersTableCell.Text = string.Empty;

                        else
                        {
                            if (PART_OrdersTable.CurrentCell?.Content is TextBlock textBlock)
                                textBlock.Text = string.Empty;

                            if (!PART_OrdersTable.IsFocused)
                                PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                        }

                        break;

                    // Item is selected in partners table waiting for Enter pressing to adding last item is focused
                    case EOperationElementStates.ItemRecordAdded:
                        // A zero interval still defers the edit to the dispatcher, so it runs
                        // after the current work has finished rather than inside this handler.
                        // Visibility can only change on this thread, so a hidden table is skipped.
                        DispatcherTimer.RunOnce(() =>
                        {
                            if (PART_OrdersTable.IsEffectivelyVisible)
                                PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                        }, TimeSpan.Zero);
                        break;

                    // Order item record was added
                    case EOperationElementStates.OrderItemAdded:
                        PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                        break;

                    case EOperationElementStates.ItemTableFocused:
                        SelectFirstItemsTableRow();
                        break;

                    case EOperationElementStates.PartnersTableFocused:
                        PART_PartnersTable.Focus();
                        // Row 0 is selected after the grid takes focus.
                        PART_PartnersTable.SelectedIndex = 0;
                        break;

                    case EOperationElementStates.OrdersTableCellFocused:
                        DataGridRow dataGridRow = PART_OrdersTable.GetCurrentRow();
                        if (dataGridRow != null)
                        {
                            DataGridCell? cell = PART_OrdersTable.GetCell(dataGridRow, 4);
                            if (cell != null)
                            {
                                // Begins the edit of column 4 up to three times, stopping as soon
                                // as the cell content is no longer a TextBlock.
                                int counter = 0;

                                do
                                {
                                    cell.BeginCellEdit();
                                    counter++;

                                } while (cell.Content is TextBlock && counter < 3);
                            }
                        }
                        break;

                }
            }
            catch (Exception error)
            {
                loggerService.RegisterError(this, error, nameof(OrdersListChanged));
            }
            finally
            {
                // The flag stays set for about one second after each state change, even when the
                // switch above threw. Resets from overlapping events are not tied together: with
                // events at 0 ms and 800 ms, the first reset clears the flag at 1000 ms, only 200
                // ms after the second event.
                _ = Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    isOrdersListChanged = false;
                });
            }
        }

        /// <summary>
        /// Sets scanned card number for operation partner.
        /// </summary>
        /// <param name="cardNumber">A scanned card number of partner.</param>
        private void SetScannedPartnerData(string cardNumber) => Dispatcher.UIThread.InvokeAsync(() => 
        {
            ViewModel.FindPartnerByCardNumber(cardNumber);
        });

        /// <summary>
        /// A barcode read while no box or cell takes it goes through the sale's barcode chain (a known item goes on the order).
        /// </summary>
        /// <param name="barcode">A scanned barcode.</param>
        private void SetScannedItem(string barcode) => Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (ActiveOperationPartnerTextBox == null && OrdersTableCell == null && SearchItemTextBox == null && SearchPartnerTextBox == null)
                SearchItemsByText(barcode.Trim('\n', '\r'));
        });

        /// <summary>
        /// Sets scanned data to order table cell.
        /// </summary>
        /// <param name="barcode">A scanned barcode.</param>
        private void SetScannedOrdersData(string barcode) => Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (OrdersTableCell != null)
                OrdersTableCell.Text = barcode.Trim('\n');
        });

        /// <summary>
        /// Sets scanned data to additional partner search textbox.
        /// </summary>
        /// <param name="value">A scanned value.</param>
        private void SetScannedEditablePartnerValue(string value)
        {
            if (SearchPartnerTextBox != null)
            {
                SearchPartnerTextBox.Text = value;
                // The Down key is sent only when the box is an AxisTextBox. A plain TextBox gets
                // the text alone.
                if (SearchPartnerTextBox is AxisTextBox searchPartnerTextBox)
                    searchPartnerTextBox.InvokeKeyDown(Key.Down);
            }
        }

        /// <summary>
        /// Sets scanned data to additional item search textbox and trying to add to order.
        /// </summary>
        /// <param name="barcode">Scanned barcode.</param>
        private async void SetScannedEditableItemValue(string barcode)
        {
            // Nothing is searched when no search box is set, and the Down key is sent only when
            // FindItem reports true.
            if (SearchItemTextBox != null && await ViewModel.FindItem(barcode))
                if (SearchItemTextBox is AxisTextBox searchTextBox)
                    searchTextBox.InvokeKeyDown(Key.Down);
        }

        /// <summary>
        /// Disposes current view on current view model event.
        /// </summary>
        /// <param name="viewId">A next view id.</param>
        private void Dispose(string viewId)
        {
            // Saves the three table views and detaches from the view model's events once the view
            // model announces the view is closing.
            eventsAggregator.RemoveCallBack<OperationElementsStateChangedEventArgs>(OrdersListChanged);
            OdersTableView.SaveChanges();
            PartnersTableView.SaveChanges();
            ItemsTableView.SaveChanges();
            ViewModel.ViewClosing -= Dispose;
            ViewModel.InvalidOrderRecord -= DataContext_InvalidOrderRecord;
        }

        /// <summary>
        /// Sets last item focused in current operation cell.
        /// </summary>
        /// <param name="invalidColumn">A record invalid column index.</param>
        /// <param name="invalidRow">A record invalid row index.</param>
        private void DataContext_InvalidOrderRecord(int invalidColumn, int invalidRow)
        {
            // Both indexes at -1 mean no particular cell: the last row is edited instead.
            if (invalidColumn == -1 && invalidRow == -1)
            {
                // The selection is replaced by the last item only when the order has more than one
                // item. With a single item the selection is left as it is.
                if (ViewModel.Order.Items.Count > 1)
                {
                    PART_OrdersTable.SelectedItems.Clear();
                    PART_OrdersTable.SelectedItems.Add(ViewModel.Order.Items.ElementAt(ViewModel.Order.Items.Count - 1));
                }

                // BeginEdit is called only when the grid had to take focus first. CellBeginEdit
                // below runs either way.
                if (!PART_OrdersTable.IsFocused)
                {
                    PART_OrdersTable.Focus();
                    PART_OrdersTable.BeginEdit();
                }

                PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                return;
            }

            // invalidRow indexes Order.Items as well as the grid. ElementAt throws when it is
            // outside the list.
            DataGridCell dataGridCell = PART_OrdersTable.GetCell(invalidColumn, invalidRow);

            PART_OrdersTable.SelectedItems.Clear();
            PART_OrdersTable.SelectedItems.Add(ViewModel.Order.Items.ElementAt(invalidRow));

            dataGridCell.BeginCellEdit();
            dataGridCell.BeginCellEdit();
        }

        /// <summary>
        /// Unfocuses textbox on Enter pressed.
        /// </summary>
        /// <param name="sender">Control which initiated event.</param>
        /// <param name="e">Event data.</param>
        private void TextBoxTitle_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Focusing the view moves focus off the title box before the title becomes
                // read-only.
                Focus();
                ViewModel.IsSaleTitleReadOnly = true;
            }
        }

        /// <summary>
        /// Tries to add editing item to order.
        /// </summary>
        /// <param name="sender">Orders table cell TextBox.</param>
        /// <param name="e">Event data.</param>
        private void TextBoxItemName_KeyDown(object? sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox && e.Key == Key.Enter)
            {
                // Returns without handling the key when the text is non-empty and is a barcode, or
                // the cell is not bound to an order item, or the text equals that item's name. For
                // an item named "Milk", "Milk" returns here and "Mil" goes on. Empty text always
                // goes on. The short-circuit means orderItem is read only after the pattern
                // matched.
                if (!string.IsNullOrEmpty(textBox.Text) && (validationService.IsBarcode(textBox.Text) ||
                    textBox.DataContext is not IAxisOrderItem orderItem || orderItem.Item.Name.Equals(textBox.Text)))
                    return;

                // Zero matches calls AddItemsToOrder with no arguments, and one match adds that
                // match directly. More matches leave the choice to the items table.
                switch (ViewModel.Items.Count)
                {
                    case 0:
                        ViewModel.AddItemsToOrder();
                        break;

                    case 1:
                        ViewModel.AddItemsToOrder(ViewModel.Items);
                        break;

                    default:
                        if (!isOrdersListChanged)
                            SelectFirstItemsTableRow();
                        break;
                }
                // Enter is marked handled only when one of the branches above ran.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter in the partner box makes the partner it names the customer (or offers to create it).
        /// </summary>
        /// <param name="sender">Partner TextBox.</param>
        /// <param name="e">Event data.</param>
        private async void OperationPartnerTextBox_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && sender is TextBox textBox)
            {
                e.Handled = true;
                await ViewModel.FindPartner(textBox.Text);
            }
        }

        /// <summary>
        /// Focuses new created orders table cell.
        /// </summary>
        /// <param name="sender">Orders table.</param>
        /// <param name="e">Event data.</param>
        private void OrdersTableDataGrid_NewRowLoaded(object? sender, DataGridRowEventArgs e)
        {
            // A newly loaded row is opened for editing only when no partner must be chosen or a
            // customer is already set. It also requires that no cell editor is tracked and that
            // the grid is scrolling programmatically.
            if (!ViewModel.IsChoiceOfPartnerEnabled || ViewModel.Order.Customer != null)
            {
                if (OrdersTableCell == null && PART_OrdersTable.IsScrollingProgrammatically)
                    PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
            }
        }

        /// <summary>
        /// Sets full selection of editable orders table cell«
        /// </summary>
        /// <param name="sender">Orders table.</param>
        /// <param name="e">Event data.</param>
        private void AdditionalItemCodesDataGrid_PreparingCellForEdit(object? sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Text editors get their whole text selected so typing replaces it, and combo boxes
            // open their list. Other editors are left unchanged.
            switch (e.EditingElement)
            {
                case TextBox editableTextBlock:
                    editableTextBlock.SelectAll();
                    return;

                case ComboBox comboBox:
                    comboBox.IsDropDownOpen = true;

                    return;
            }
        }

        
        #endregion

        #region [ Private Methods ]

        /// <summary>
        /// Select and focus first items table row.
        /// </summary>
        private void SelectFirstItemsTableRow()
        {
            // Focuses the grid, selects row 0 and focuses its first cell, in that order.
            PART_ItemsTable.Focus();
            PART_ItemsTable.SelectedIndex = 0;
            PART_ItemsTable.GetCell(0, 0).Focus();
        }

        /// <summary>
        /// Searches items by the entered text.
        /// </summary>
        /// <param name="text">A search text.</param>
        private void SearchItemsByText(string text)
        {
            // Does nothing when no view model was resolved, unlike ViewModel, which throws.
            dataContext?.SearchItems(text);
        }

        #endregion
    }
}
