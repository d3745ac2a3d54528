using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Validation;
using Infrastructure.Enums.AxisUno;
using Infrastructure.Extensions;
using Telbebex.DeviceService.Enums;
using My100R_Avalonia11.Enums;
using Splat;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Extensions;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.ViewHelpers;
using AxisInfrastructure.ViewModels.Operations;

namespace My100R_Avalonia11.Views.Operations
{
    /// <summary>
    /// Еще одна так называемая Super Abstract View, здесь базовый дата контекст OperationViewModel, внутри которой в свою очередь содержится 
    /// список заказываемых товаров и базовая модель документа. Здесь общая модель дата грида на View, куда помещаются все товары, основные действия
    /// над строками, а так же реализация базовой логики добавления и удаления данных.
    /// </summary>
    public partial class BaseOperationView : UserControl
    {
        /// <summary>
        /// A styled property, so XAML can bind and style IsItemsActive.
        /// </summary>
        public static readonly StyledProperty<bool> IsItemsActiveProperty = AvaloniaProperty.Register<BaseOperationView, bool>(nameof(IsItemsActive));

        private readonly OperationViewModel<ESerializationGroups, EScalesModels>? dataContext;
        private readonly BuildingBlocks.Services.Scan.IScanService scanningService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IValidationService validationService;
        private readonly ILoggerService loggerService;

        private TextBox? ordersTableCell;
        private IDisposable? textPropertySubsriber;
        private TextBox? activeOperationPartnerTextBox;
        private TextBox? searchItemTextBox;
        private TextBox? searchPartnerTextBox;
        private bool isOrdersListChanged;

        public OperationFields OperationFieldsData { get; } = new OperationFields();

        public GroupFields PartnersGroupFieldsData { get; } = new GroupFields();

        public CompanyFields PartnerFieldsData { get; } = new CompanyFields();

        public GroupFields ItemsGroupFieldsData { get; } = new GroupFields();

        public ItemFields ItemFieldsData { get; } = new ItemFields();

        /// <summary>
        /// Index 2 is the first editable column and the one every automatic CellBeginEdit call
        /// uses. The list must keep at least one entry.
        /// </summary>
        public IList<int> EditableColumnsIndexes { get; } = new List<int>() { 2, };

        public BaseOperationView()
        {
            InitializeComponent();

            scanningService = Locator.Current.GetRequiredService<IScanService>();
            eventsAggregator = Locator.Current.GetRequiredService<IEventsAggregator>();
            validationService = Locator.Current.GetRequiredService<IValidationService>();
            loggerService = Locator.Current.GetRequiredService<ILoggerService>();


        }

        /// <summary>
        /// Only this constructor sets the view model. A view built with the parameterless
        /// constructor has no ViewModel, and ViewModel throws when read.
        /// </summary>
        public BaseOperationView(OperationViewModel<ESerializationGroups, EScalesModels> dataContext) : this()
        {
            this.dataContext = dataContext;
            DataContext = dataContext;
            // The last grid row counts as the empty new-entry row while its item has Id 0, so that
            // row is not treated as an unfinished order line.
            PART_OrdersTable.ValidLastRowFunc = (e) => e is IAxisOrderItem orderItem && orderItem.Item.Id == 0;

            // view helpers
            PartnersTableView = new PartnersTable<ESerializationGroups>(dataContext.SerializationPartners);
            ItemsTableView = new ItemsTable<ESerializationGroups>(dataContext.SerializationItems);
        }

        public bool IsUSNVisible { get; protected set; }

        public bool IsOperationPartnerVisible { get; protected set; }


        public OdersTable<ESerializationGroups> OdersTableView { get; protected set; }

        public PartnersTable<ESerializationGroups> PartnersTableView { get; private set; }

        public ItemsTable<ESerializationGroups> ItemsTableView { get; private set; }

        /// <summary>
        /// Для сканирования штрих-кодов карт партнеров. 
        /// В базовой View это OperationPartnerTextBox, в ValueCountedView_V2 это ActiveClientSearchTextBox.
        /// Так как при любом сканировании данные должны записываться в какой-то фильтр.
        /// </summary>
        public TextBox? ActiveOperationPartnerTextBox
        {
            get => activeOperationPartnerTextBox;
            set
            {
                // The handler is detached from the scanner before the box is replaced, so it is
                // never attached twice. Assigning null stops routing partner card scans.
                if (activeOperationPartnerTextBox is not null)
                {
                    scanningService.SendScannedDataEvent -= SetScannedPartnerData;
                }

                activeOperationPartnerTextBox = value;

                if (activeOperationPartnerTextBox is not null)
                {
                    scanningService.SendScannedDataEvent += SetScannedPartnerData;
                }
            }
        }

        /// <summary>
        /// Ячейка, в которую начали вводить наименование или штрихкод: пока она редактируется, сканированный код попадает в нее.
        /// </summary>
        public TextBox? OrdersTableCell
        {
            get => ordersTableCell;
            set
            {
                if (ordersTableCell is not null)
                {
                    scanningService.SendScannedDataEvent -= SetScannedOrdersData;
                    ordersTableCell.KeyDown -= TextBoxItemName_KeyDown;
                }

                ordersTableCell = value;

                if (ordersTableCell is not null)
                {
                    scanningService.SendScannedDataEvent += SetScannedOrdersData;
                    ordersTableCell.KeyDown += TextBoxItemName_KeyDown;
                }
            }
        }

        /// <summary>
        /// Для сканирования штрих-кодов и установки точного совпадения в ячейках грида с товаром.
        /// </summary>
        public TextBox? SearchItemTextBox
        {
            get => searchItemTextBox;
            set
            {
                // Same rule as the partner box: detach first, then attach only for a non-null box,
                // so one scan calls this handler at most once.
                if (searchItemTextBox is not null)
                {
                    scanningService.SendScannedDataEvent -= SetScannedEditableItemValue;
                }

                searchItemTextBox = value;

                if (searchItemTextBox is not null)
                {
                    scanningService.SendScannedDataEvent += SetScannedEditableItemValue;
                }
            }
        }

        /// <summary>
        /// Для сканирования предназначенно RFID-карт и установки точного совпадения в ячейках грида с партнером.
        /// </summary>
        public TextBox? SearchPartnerTextBox
        {
            get => searchPartnerTextBox;
            set
            {
                // Detach first, then attach only for a non-null box, so each RFID scan reaches
                // this handler at most once.
                if (searchPartnerTextBox is not null)
                {
                    scanningService.SendScannedDataEvent -= SetScannedEditablePartnerValue;
                }

                searchPartnerTextBox = value;

                if (searchPartnerTextBox is not null)
                {
                    scanningService.SendScannedDataEvent += SetScannedEditablePartnerValue;
                }
            }
        }

        public string PerformButtonKey { get; protected set; }

        public string? QuantityColumnHeaderKey { get; protected set; }

        public bool IsPriceColumnEnabled { get; protected set; }

        public bool IsDiscountColumnVisible { get; protected set; }

        public bool IsItemsActive
        {
            get => GetValue(IsItemsActiveProperty);
            set => SetValue(IsItemsActiveProperty, value);
        }

        protected OperationViewModel<ESerializationGroups, EScalesModels> ViewModel => dataContext ?? throw new NullReferenceException();

        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            ApplyOrdersTableSettings();
            scanningService.SendScannedDataEvent += SetScannedItem;
            if (dataContext is not null)
            {
                //Здесь сериализация форм. Вполне возможно что, для других документов нужны будут свои классы формы.
                //Перед закрытием View нам необходимо отключиться от событий, что бы сборщик мусора очистил модели.
                dataContext.ViewClosing += Dispose;
                // These subscriptions are made on every attach and removed in
                // OnDetachedFromVisualTree, so reattaching the view does not duplicate them.
                dataContext.InvalidOrderRecord += DataContext_InvalidOrderRecord;
                // Temporary document data is restored on attach and written back in
                // OnDetachedFromLogicalTree.
                dataContext.DeserializeTempData();
            }

            //Мне нужно знать когда список заказываемых товаров не пустой или когда происходит очистка, что бы выполнить
            //соответствующие действия.
            eventsAggregator.AddCallBack<Infrastructure.Services.GlobalEvents.EventsArgs.OperationElementsStateChangedEventArgs>(OrdersListChanged);
            base.OnAttachedToVisualTree(e);
        }

        protected override void OnDetachedFromLogicalTree(LogicalTreeAttachmentEventArgs e)
        {
            if (dataContext is not null)
            {
                dataContext.SerializeTempData();
            }

            base.OnDetachedFromLogicalTree(e);
        }

        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            if (dataContext is not null)
            {
                dataContext.ViewClosing -= Dispose;
                dataContext.InvalidOrderRecord -= DataContext_InvalidOrderRecord;
            }

            eventsAggregator.RemoveCallBack<Infrastructure.Services.GlobalEvents.EventsArgs.OperationElementsStateChangedEventArgs>(OrdersListChanged);
            scanningService.SendScannedDataEvent -= SetScannedItem;

            // Removing a handler that was never attached does nothing for a C# event, so these
            // removals are harmless when the matching box was set to null earlier.
            if (ActiveOperationPartnerTextBox is not null)
            {
                scanningService.SendScannedDataEvent -= SetScannedPartnerData;
            }

            if (ordersTableCell is not null)
            {
                scanningService.SendScannedDataEvent -= SetScannedOrdersData;
                //Здесь должно быть отключение от события, по ивенту проверяем, что он вообще есть.
                OrdersTableCell.KeyDown -= TextBoxItemName_KeyDown;
            }

            if (textPropertySubsriber is not null)
            {
                textPropertySubsriber.Dispose();
            }

            if (SearchItemTextBox is not null)
            {
                scanningService.SendScannedDataEvent -= SetScannedEditableItemValue;
            }

            if (SearchPartnerTextBox is not null)
            {
                scanningService.SendScannedDataEvent -= SetScannedEditablePartnerValue;
            }

            base.OnDetachedFromVisualTree(e);
        }

        /// <summary>
        /// Здесь обработка возможных состояний списка заказываемых товаров, реакция в зависимости от выбранного состояния.
        /// </summary>
        /// <param name="operationElementsStateChangedEvent">Аргумент с данными состояния документа.</param>
        private void OrdersListChanged(Infrastructure.Services.GlobalEvents.EventsArgs.OperationElementsStateChangedEventArgs operationElementsStateChangedEvent)
        {
            try
            {
                isOrdersListChanged = true;
                switch (operationElementsStateChangedEvent.ElementState)
                {
                    //В списке еще нет товаров, делаем акцент на фильтр с партнерами, реакция от события монтирования View.
                    //Partners table does not exist yet.
                    case EOperationElementStates.DocumentIsNew: PART_OperationPartnerTextBox.Focus(); break;

                    //Курсор на фильтре партнеров, нажимаем Enter, перемещаем фокус на список заказываемых товаров.
                    //From partners fitler to orders table.
                    case EOperationElementStates.PartnerNameEnterPressed:
                        {
                            if (!PART_OrdersTable.IsFocused)
                            {
                                PART_OrdersTable.Focus();
                            }

                            //Начинаем редактирование первой колонки.
                            //Start edit from first table cell.
                            PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                        }
                        break;

                    //Список заканчивается, автоматический скроллинг.
                    //Smooth table scroll.
                    case EOperationElementStates.LastOrderItemTextChanged: PART_OrdersTable.ScrollToEnd(); break;

                    //Что бы можно было выбирать позиции продолжая работать со штрих-кодом.
                    //Stop ongoing editing (to be able using (s)cale.
                    case EOperationElementStates.CancelEditingBeforeSearching:
                        {
                            if (OrdersTableCell is not null)
                            {
                                OrdersTableCell.Text = string.Empty;
                            }
                            else
                            {
                                // Without an active cell editor, the displayed text of the current
                                // cell is cleared instead. Editing is then restarted only if the
                                // grid has no focus.
                                if (PART_OrdersTable.CurrentCell?.Content is TextBlock textBlock)
                                {
                                    textBlock.Text = string.Empty;
                                }

                                if (!PART_OrdersTable.IsFocused)
                                {
                                    PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                                }
                            }
                            break;
                        }

                    case EOperationElementStates.OrderItemSelectedForEditing:
                        DispatcherTimer.RunOnce(BeginEditWhenOrdersTableVisible, TimeSpan.Zero); break;

                    //Попали в таблицу с новой строкой.
                    //On scrolling to the end.
                    case EOperationElementStates.PossibilityToInputLastOrderItem: PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]); break;

                    //Два варианта, не открываем список наименований при вводе штрих-кода, в нем еще ничего нет.
                    //When items table is empty start editing first orders table cell on scanning.
                    //Или добавляем товар по имени/штрих-коду с полным совпадением, тогда выбираем последний элемент списка.
                    //There are few entries in items table, focus on it during scanning.
                    case EOperationElementStates.AllItemsRowSelected: SelectFirstItemsTableRow(); break;

                    //При установке периода в Z-отчете перемещаем фокус на список выбора партнеров, что бы можно
                    //было сразу перейти на список выбранных карт.
                    //debt zero report.
                    case EOperationElementStates.PeriodChangedInDebtZReport:
                        {
                            PART_PartnersTable.Focus();
                            // Selecting index 0 puts the cursor on the first partner, so Enter can
                            // move straight on to that partner's cards.
                            PART_PartnersTable.SelectedIndex = 0;
                            break;
                        }

                    //Выбрали товар из списка, необходимо отобразить выбранную единицу измерения товара.
                    //Если товар с кодировкой, в которой не указана единица измерения, такое бывает.
                    //DEMO_V2. What happens when selecting an item from the list of possible options.
                    case EOperationElementStates.ChangeMeasure:
                        {
                            var selectedRow = PART_OrdersTable.GetCurrentRow();

                            if (selectedRow is not null)
                            {
                                var cell = PART_OrdersTable.GetCell(selectedRow, 4);

                                if (cell is not null)
                                {
                                    // Tries to enter edit mode in column 4 at most three times. It
                                    // stops as soon as the cell content is no longer a display
                                    // TextBlock, so one to three BeginCellEdit calls are made.
                                    var i = 0;

                                    do
                                    {
                                        cell.BeginCellEdit();
                                        i++;
                                    }
                                    while (cell.Content is TextBlock && i < 3);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                loggerService.RegisterError(this, ex, nameof(OrdersListChanged));
            }
            finally
            {
                Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    // Each state event schedules its own reset one second later on a thread-pool
                    // thread. Until then, Enter in an item cell does not move focus to the items
                    // list.
                    isOrdersListChanged = false;
                });
            }
        }

        /// <summary>
        /// Ищем партнера по штрих-коду, сработает по событию OperationPartnerTextBox_KeyDown.
        /// </summary>
        /// <param name="cardNumber">Штрих-код.</param>
        private void SetScannedPartnerData(string cardNumber)
        {
            // The lookup runs through the UI dispatcher. The returned operation is discarded, so
            // its result and any exception are not seen here.
            _ = Dispatcher.UIThread.InvokeAsync(() => ViewModel.FindPartnerByCardNumber(cardNumber));
        }

        /// <summary>
        /// Обратотка штрих-кода для списка заказываемых товаров.
        /// </summary>
        /// <param name="barcode">Штрих-код.</param>
        private void SetScannedOrdersData(string barcode)
        {
            _ = Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (OrdersTableCell is not null)
                {
                    // Only line-feed characters at either end are removed. Inner characters and
                    // carriage returns are kept.
                    OrdersTableCell.Text = barcode.Trim('\n');
                }
            });
        }

        /// <summary>
        /// Устанавливаем точное совпадение для строк грида партнеров по штрих-коду.
        /// </summary>
        /// <param name="value">Штрих-код.</param>
        private void SetScannedEditablePartnerValue(string value)
        {
            if (SearchPartnerTextBox is not null)
            {
                // Setting the text filters the partner grid, and the simulated Down key then moves
                // to the exact match.
                SearchPartnerTextBox.Text = value;

                if (SearchPartnerTextBox is AxisTextBox searchPartnerTextBox)
                {
                    searchPartnerTextBox.InvokeKeyDown(Key.Down);
                }
            }
        }

        /// <summary>
        /// Устанавливаем точное совпадение для строк грида товаров по штрих-коду.
        /// </summary>
        /// <param name="barcode">Штрих-код.</param>
        private async void SetScannedEditableItemValue(string barcode)
        {
            if (SearchItemTextBox is not null)
            {
                // The Down key is sent only when the view model found an item for the barcode.
                // Otherwise the search box is left as it is.
                if (await ViewModel.FindItem(barcode))
                {
                    if (SearchItemTextBox is AxisTextBox searchBar)
                    {
                        searchBar.InvokeKeyDown(Key.Down);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the view model reports the view is closing. It saves the layouts of the three
        /// grids and drops the subscriptions so the models can be released. Detaching later removes
        /// them again without effect.
        /// </summary>
        private void Dispose(string viewId)
        {
            eventsAggregator.RemoveCallBack<Infrastructure.Services.GlobalEvents.EventsArgs.OperationElementsStateChangedEventArgs>(OrdersListChanged);
            // OdersTableView is not assigned in this class, so a derived view must set it before
            // the close event, or this line throws.
            OdersTableView.SaveChanges();
            PartnersTableView.SaveChanges();
            ItemsTableView.SaveChanges();
            ViewModel.ViewClosing -= Dispose;
            ViewModel.InvalidOrderRecord -= DataContext_InvalidOrderRecord;
        }

        /// <summary>
        /// Позиционирование на ошибочной строке, колонке.
        /// </summary>
        /// <param name="invalidColumn">Индекс колонки.</param>
        /// <param name="invalidRow">Индекс ряда.</param>
        private void DataContext_InvalidOrderRecord(int invalidColumn, int invalidRow)
        {
            if (invalidColumn == -1 && invalidRow == -1)
            {
                // Очищаем выделенные строки, фокус на последней строке.
                if (ViewModel.Order.Items.Count > 1)
                {
                    PART_OrdersTable.SelectedItems.Clear();
                    PART_OrdersTable.SelectedItems.Add(ViewModel.Order.Items.ElementAt(ViewModel.Order.Items.Count - 1));
                }

                if (!PART_OrdersTable.IsFocused)
                {
                    PART_OrdersTable.Focus();
                    PART_OrdersTable.BeginEdit();
                }

                PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);

                return;
            }

            var cell = PART_OrdersTable.GetCell(invalidColumn, invalidRow);

            // Очищаем выделенные строки, фокус на строке с некорректным вводом.
            PART_OrdersTable.SelectedItems.Clear();
            // invalidRow is used directly as an index into Order.Items, so it must be below
            // Items.Count or ElementAt throws.
            PART_OrdersTable.SelectedItems.Add(ViewModel.Order.Items.ElementAt(invalidRow));

            //Методы BeginEdit и CellBeginEdit позволяют начать редактирование ячейки.
            //BeginEdit переводит ячейку в режим редактирования, если возможно переводит ее в режим редактирования вместо текущей ячейки DataGrid.
            //CellBeginEdit устанавливает текущую ячейку на ячейку с предоставленным номером столбца и строки, а затем устанавливает фокус и
            //переводит ее в режим редактирования, обратите внимание, что этот метод нельзя использовать, если ячейка находится в неверном состоянии,
            //уже находится в режиме редактирования или если DataGrid уже находится в режиме редактирования.
            //https://github.com/AvaloniaUI/Avalonia/blob/master/src/Avalonia.Controls.DataGrid/DataGrid.cs

            cell.BeginCellEdit();
            cell.BeginCellEdit();
        }

        private void TextBoxTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter moves focus off the title box to the view, and the title becomes
                // read-only.
                Focus();
                ViewModel.IsSaleTitleReadOnly = true;
            }
        }

        private void OrdersTableDataGrid_NewRowLoaded(object sender, DataGridRowEventArgs e)
        {
            if (!ViewModel.IsChoiceOfPartnerEnabled || ViewModel.Order.Customer is not null)
            {
                // Editing starts automatically only when the grid itself scrolled to the new row
                // and no item-cell editor is active. It also requires that partner choice is off
                // or a customer is already set.
                if (ordersTableCell is null && PART_OrdersTable.IsScrollingProgrammatically)
                {
                    PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
                }
            }
        }

        /// <summary>
        /// Обработка нажатия на энтер на документе.
        /// </summary>
        /// <param name="sender">Объект который вызвал событие.</param>
        /// <param name="e">Данные нажатой комбинации клавиш.</param>
        private void TextBoxItemName_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox name && e.Key == Key.Enter)
            {
                // Enter is handled here only for empty text, or for text that is not a barcode and
                // differs from the name of the row's current item. Otherwise it falls through to
                // the grid's default handling.
                if (string.IsNullOrEmpty(name.Text) || (!validationService.IsBarcode(name.Text)
                    && name.DataContext is IAxisOrderItem orderItem && !orderItem.Item.Name.Equals(name.Text)))
                {
                    // The number of search matches decides the action. With 0 matches, null is
                    // passed. With 1 match, that item is added directly. With more, the items list
                    // gets focus unless a state event arrived within the last second.
                    switch (ViewModel.Items.Count)
                    {
                        //In order not to open the list of item names when scanning barcodes, but is going to be empty there.
                        case 0: ViewModel.AddItemsToOrder(null); break;

                        //Just item for which a barcode is entered. Its name should be in the order.
                        case 1: ViewModel.AddItemsToOrder(ViewModel.Items); break;

                        //The table is empty when scanning.
                        default:
                            if (!isOrdersListChanged)
                            {
                                SelectFirstItemsTableRow();
                            }
                            break;
                    }

                    // Marking Enter as handled stops the grid from also processing it, for example
                    // by moving to the next row.
                    e.Handled = true;
                }
            }
        }

        private void AdditionalItemCodesDataGrid_PreparingCellForEdit(object? sender, DataGridPreparingCellForEditEventArgs e)
        {
            switch (e.EditingElement)
            {
                // Text is fully selected so typing replaces it, and combo boxes open their list at
                // once.
                case TextBox textBox: textBox.SelectAll(); break;
                case ComboBox comboBox: comboBox.IsDropDownOpen = true; break;
            }
        }

        private void SelectFirstItemsTableRow()
        {
            // The items grid must contain at least one row, because cell (0, 0) is read directly.
            PART_ItemsTable.Focus();
            PART_ItemsTable.SelectedIndex = 0;
            PART_ItemsTable.GetCell(0, 0).Focus();
        }

        private void BeginEditWhenOrdersTableVisible()
        {
            // Re-posts itself so layout can run until the orders grid becomes visible.
            if (!PART_OrdersTable.IsEffectivelyVisible)
            {
                DispatcherTimer.RunOnce(BeginEditWhenOrdersTableVisible, TimeSpan.Zero);
                return;
            }

            PART_OrdersTable.CellBeginEdit(EditableColumnsIndexes[0]);
        }

        private void SearchItemsByText(string text)
        {
            // Does nothing when the view was built without a view model.
            dataContext?.SearchItems(text);
        }
    }
}
