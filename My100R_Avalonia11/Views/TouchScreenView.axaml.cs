/*
 * Code-behind for the touch-screen sales view. The constructor resolves services and the
 * TouchScreenViewModel from the Splat locator, makes the model the DataContext and sets the orders
 * grid's last-row check. While the view is attached to the visual tree, it listens to the view
 * model's ViewClosing and InvalidOrderRecord events, to aggregator messages about the order table
 * and to scanner data, and detaching removes these handlers. Most handlers end by putting the
 * orders grid's first editable column into edit mode, so EditableColumnsIndexes must hold at least
 * one entry. Changes to the goods-section size are written into theme style setters rather than
 * into this control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Presenters;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using Avalonia.Styling;
using Avalonia.Controls.Converters;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Infrastructure.Enums.AxisUno;
using AxisInfrastructure.ViewModels;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Themes;
using BuildingBlocks.Services.Translation;
using My100R_Avalonia11.ViewModels;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using AvaloniaControls11.Controls.Buttons;
using AvaloniaControls11.Extensions;
using AvaloniaControls11.Controls.Extensions;
using My100R_Avalonia11.Enums;
using Splat;

namespace My100R_Avalonia11.Views
{
    public partial class TouchScreenView : UserControl
    {
        #region Styled Properties

        /// <summary>
        /// Признак отображения УСН ККМ в соответствыии с параметрами подключения оборудования и выбранной системой налогообложения
        /// </summary>
        public static readonly StyledProperty<bool> IsUSNVisibleProperty =
            AvaloniaProperty.Register<TouchScreenView, bool>(nameof(IsUSNVisible));

        /// <summary>
        /// Minimum height goods section
        /// </summary>
        public static readonly StyledProperty<double> GoodsContainerMinHeightProperty =
            AvaloniaProperty.Register<TouchScreenView, double>(nameof(GoodsContainerMinHeight));

        /// <summary>
        /// Minimum width goods section
        /// </summary>
        public static readonly StyledProperty<double> GoodsContainerMinWidthProperty =
            AvaloniaProperty.Register<TouchScreenView, double>(nameof(GoodsContainerMinWidth));

        #endregion

        /// <summary>
        /// Services are resolved once in the constructor and kept for the life of the view.
        /// </summary>
        private readonly IThemeService<EThemeStyle, IStyle, Window> themeService;
        private readonly IScanService scanningService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly ILoggerService loggerService;
        private readonly IValidationService validationService;
        private readonly IDialogBoxService dialogBoxService;
        private readonly ITranslationService translationService;

        /// <summary>
        /// This is the same instance that is assigned to DataContext. Event subscriptions, the
        /// payment command and searches all go through this field, so assigning a different
        /// DataContext later would not redirect them.
        /// </summary>
        private readonly TouchScreenViewModel dataContext;
        /// <summary>
        /// Text box of the orders cell where a name or barcode is typed. When it is set, handlers
        /// write to it or focus it directly instead of going through the grid's current cell, and
        /// detaching removes its Enter and scan handlers.
        /// </summary>
        private TextBox ordersTableCell;
        /// <summary>
        /// Subscription that is disposed on detach when it has been set.
        /// </summary>
        private IDisposable textPropertySubsriber;

        public TouchScreenView()
        {
            // Column 0 is the only editable index, and every CellBeginEdit call in this view reads
            // element 0.
            EditableColumnsIndexes = new List<int>() { 0 };

            InitializeComponent();

            themeService = Locator.Current.GetRequiredService<IThemeService<EThemeStyle, IStyle, Window>>();
            eventsAggregator = Locator.Current.GetRequiredService<IEventsAggregator>();
            loggerService = Locator.Current.GetRequiredService<ILoggerService>();
            scanningService = Locator.Current.GetRequiredService<IScanService>();
            validationService = Locator.Current.GetRequiredService<IValidationService>();
            dialogBoxService = Locator.Current.GetRequiredService<IDialogBoxService>();
            translationService = Locator.Current.GetRequiredService<ITranslationService>();

            // The same model is stored in the field and set as DataContext, so the markup bindings
            // and the handlers here work on one object.
            dataContext = Locator.Current.GetRequiredService<TouchScreenViewModel>();
            DataContext = dataContext;
            // The screen's own payment command hides the sale's one of the same name, which a binding can't tell apart.
            this.FindControl<PaymentButton>("PART_PayByCardButton").Command = dataContext.PaymentSaleCommand;

            // The USN section is shown only when the model's country is Ukraine. The value is
            // computed once at construction and is not recomputed anywhere in this class.
            IsUSNVisible = dataContext.Country.EnumValue == CountryEnums.Ukraine;

            #region Validation

            // Grid callback that decides whether a row is an acceptable last row. The lambda's
            // dataContext parameter is the row's item, not the view model field. An order item
            // with Item.Id 0 returns true, an item with Id 15 returns false, and any row that is
            // not an IAxisOrderItem also returns false.
            PART_OrdersDataGrid.ValidLastRowFunc = (dataContext) =>
            {
                if (dataContext is IAxisOrderItem order)
                {
                    return order.Item.Id == 0;
                }

                return false;
            };
            #endregion
        }


        #region Public properties ===================================================

        /// <summary>
        /// Признак отображения УСН ККМ в соответствыии с параметрами подключения оборудования и выбранной системой налогообложения
        /// </summary>
        public bool IsUSNVisible
        {
            get => GetValue(IsUSNVisibleProperty);
            set => SetValue(IsUSNVisibleProperty, value);
        }

        /// <summary>
        /// Необходимые индексы для редактируемых колонок
        /// </summary>
        public IList<int> EditableColumnsIndexes { get; }

        /// <summary>
        /// Ячейка, в которую начали вводить наименование или штрихкод
        /// </summary>
        public TextBox OrdersTableCell => ordersTableCell;

        /// <summary>
        /// Minimum height goods section
        /// </summary>
        public double GoodsContainerMinHeight
        {
            // Setting this is picked up in OnPropertyChanged and copied into the theme's
            // items-section Height setter.
            get => GetValue(GoodsContainerMinHeightProperty);
            set => SetValue(GoodsContainerMinHeightProperty, value);
        }

        /// <summary>
        /// Minimum width goods section
        /// </summary>
        public double GoodsContainerMinWidth
        {
            // Setting this is picked up in OnPropertyChanged and copied into the theme's
            // items-section Width setter.
            get => GetValue(GoodsContainerMinWidthProperty);
            set => SetValue(GoodsContainerMinWidthProperty, value);
        }

        #endregion ==================================================================

        #region Events functions

        /// <summary>
        /// вызывается при добавлении View на экран
        /// </summary>
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            // Handlers are added on each attach and removed on each detach, so a view that is
            // re-added to the tree subscribes once as long as every attach is paired with a
            // detach.
            if (dataContext is not null)
            {
                // Подписка на события родительской модели
                dataContext.ViewClosing += Dispose;
                dataContext.InvalidOrderRecord += DataContext_InvalidOrderRecord;
            }

            // Подписка на событие изменения таблицы заказа
            eventsAggregator.AddCallBack<OperationElementsStateChangedEventArgs>(OrdersListChanged);
            // While the view is attached, scanner input goes to SetScannedItem and from there to
            // the view model's item search.
            scanningService.SendScannedDataEvent += SetScannedItem;

            base.OnAttachedToVisualTree(e);
        }

        /// <summary>
        /// Вызывается при отключении Visual от устройства
        /// </summary>
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            // Отписка от события родительской модели
            if (dataContext is not null)
            {
                dataContext.ViewClosing -= Dispose;
                dataContext.InvalidOrderRecord -= DataContext_InvalidOrderRecord;
            }
            // Отписка от события изменения таблицы заказа
            eventsAggregator.RemoveCallBack<OperationElementsStateChangedEventArgs>(OrdersListChanged);
            scanningService.SendScannedDataEvent -= SetScannedItem;

            // The entry cell's scan handler and Enter handler are removed only when the cell
            // reference is set.
            if (ordersTableCell is not null)
            {
                scanningService.SendScannedDataEvent -= SetScannedOrdersData;
                ordersTableCell.KeyDown -= TextBoxItemName_KeyDown;
            }

            if(textPropertySubsriber is not null) 
                textPropertySubsriber.Dispose();

            base.OnDetachedFromVisualTree(e);
        }
        #endregion Events functions

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="change"></param>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            // Switches on the property name. Only the two goods-container size properties are
            // handled, and every change still reaches the base implementation afterwards.
            switch (change.Property.Name)
            {
                case nameof(GoodsContainerMinWidth):
                    {
                        // Asks AvaloniaStyleHelper for the theme's Width setter that matches
                        // ItemsControl, the touchScreenItemsSection class and ContentPresenter.
                        // When a Setter comes back, its Value is overwritten; any other result
                        // leaves the style unchanged.
                        var setter = AvaloniaStyleHelper.GetStyleSetter<EThemeStyle>(themeService, typeof(ItemsControl), "Width", "touchScreenItemsSection", typeof(ContentPresenter));
                        if (setter is Setter widthSetter)
                            widthSetter.Value = GoodsContainerMinWidth;
                    }
                    break;
                case nameof(GoodsContainerMinHeight):
                    {
                        // The same lookup as for width, but for the Height setter.
                        var setter = AvaloniaStyleHelper.GetStyleSetter<EThemeStyle>(themeService, typeof(ItemsControl), "Height", "touchScreenItemsSection", typeof(ContentPresenter));
                        if (setter is Setter heightSetter)
                            heightSetter.Value = GoodsContainerMinHeight;
                    }
                    break;
                default: break;
            }

            base.OnPropertyChanged(change);
        }

        /// <summary>
        /// Действия при взаимодействии с таблицей заказа
        /// </summary>
        /// <param name="operationElementsStateChangedEvent"></param>
        private void OrdersListChanged(OperationElementsStateChangedEventArgs operationElementsStateChangedEvent)
        {
            // All branches are wrapped so that a grid failure is logged through loggerService
            // instead of escaping into the aggregator callback.
            try
            {
                switch (operationElementsStateChangedEvent.ElementState)
                {
                    // For a new item value, the grid takes focus if it does not have it, and then
                    // the first editable column starts editing with row argument -1, as in every
                    // CellBeginEdit call here.
                    case EOperationElementStates.NewItemValue:
                        {
                            if (!PART_OrdersDataGrid.IsFocused)
                                PART_OrdersDataGrid.Focus();

                            PART_OrdersDataGrid.CellBeginEdit(EditableColumnsIndexes[0], -1);
                        }
                        break;
                    case EOperationElementStates.OrderScrollToEnd:
                        {
                            PART_OrdersDataGrid.ScrollToEnd();
                        }
                        break;
                    // For a new order list, the entry text is cleared: the tracked text box if one
                    // is set, otherwise the current cell's TextBlock. In the second case, editing
                    // is restarted only when the grid is not focused.
                    case EOperationElementStates.NewOrderList:
                        {
                            if (PART_OrdersDataGrid != null)
                            {
                                if (OrdersTableCell is not null)
                                {
                                    OrdersTableCell.Text = string.Empty;
                                }
                                else
                                {
                                    // If the current cell holds something other than a TextBlock,
                                    // the cast yields null and no text is cleared.
                                    TextBlock currentCell = PART_OrdersDataGrid.CurrentCell?.Content as TextBlock;
                                    if (currentCell is not null)
                                    {
                                        currentCell.Text = string.Empty;
                                    }

                                    if (!PART_OrdersDataGrid.IsFocused)
                                        PART_OrdersDataGrid.CellBeginEdit(EditableColumnsIndexes[0], -1);
                                }
                            }
                        }
                        break;
                    // Editing can only start once the grid is effectively visible, so this branch
                    // retries every 50 ms until it is. The retries have no limit and continue for
                    // as long as the grid stays hidden.
                    case EOperationElementStates.BacthPallet:
                        {
                            void BeginEditWhenVisible()
                            {
                                if (!PART_OrdersDataGrid.IsEffectivelyVisible)
                                {
                                    DispatcherTimer.RunOnce(BeginEditWhenVisible, TimeSpan.FromMilliseconds(50));
                                    return;
                                }
                                PART_OrdersDataGrid.CellBeginEdit(EditableColumnsIndexes[0], -1);
                            }

                            // The first attempt is queued with zero delay, so it runs after the
                            // dispatcher work that is currently pending instead of inside this
                            // callback.
                            DispatcherTimer.RunOnce(BeginEditWhenVisible, TimeSpan.Zero);
                        }
                        break;
                    case EOperationElementStates.OrderItemEdit:
                        {
                            PART_OrdersDataGrid.CellBeginEdit(EditableColumnsIndexes[0], -1);
                        }
                        break;
                    // To focus the order entry, a tracked text box is focused with the caret at
                    // the start. Without one, BeginCellEdit is called on the current cell until
                    // its content becomes a TextBox.
                    case EOperationElementStates.OrderFocuse:
                        {
                            if (OrdersTableCell is not null)
                            {
                                OrdersTableCell.Focus();
                                OrdersTableCell.CaretIndex = 0;
                            }
                            else
                            {
                                DataGridCell dataGridCell = PART_OrdersDataGrid.GetCurrentCell();

                                if (dataGridCell is not null)
                                {
                                    // The loop makes at most three attempts. If the first call
                                    // already produces a TextBox, it stops after one call; if a
                                    // TextBox never appears, it stops with i at 3 and the cell
                                    // left as it is.
                                    int i = 0;
                                    do
                                    {
                                        dataGridCell.BeginCellEdit();
                                        i++;
                                    }
                                    while (dataGridCell.Content is not TextBox && i < 3);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged together with the handler name and are not rethrown.
                loggerService.RegisterError(this, ex, nameof(OrdersListChanged));
            }
        }

        /// <summary>
        /// Обработка ошибки невалидного ордера
        /// </summary>
        /// <param name="invalidColumn"></param>
        /// <param name="invalidRow"></param>
        private void DataContext_InvalidOrderRecord(int invalidColumn, int invalidRow)
        {
            // Выделение невалидной записи
            // Переход в режим редактирования
            if (invalidColumn == -1 && invalidRow == -1)
            {
                // The pair (-1, -1) means that no specific cell is given. With more than one item,
                // the last one is selected, for example ElementAt(2) for three items. The grid is
                // focused and put into edit only if it was not already focused, and then the first
                // editable column starts editing.
                if (dataContext.Order.Items.Count > 1)
                {
                    PART_OrdersDataGrid.SelectedItems.Clear();
                    PART_OrdersDataGrid.SelectedItems.Add(dataContext.Order.Items.ElementAt(dataContext.Order.Items.Count - 1));
                }

                if (!PART_OrdersDataGrid.IsFocused)
                {
                    PART_OrdersDataGrid.Focus();
                    PART_OrdersDataGrid.BeginEdit();
                }

                PART_OrdersDataGrid.CellBeginEdit(EditableColumnsIndexes[0], -1);
            }
            else
            {
                // Otherwise, the item at invalidRow is selected and the cell at (invalidColumn,
                // invalidRow) enters edit mode. invalidRow is used as an index into both the grid
                // and Order.Items, so their order has to match.
                var cell = PART_OrdersDataGrid.GetCell(invalidColumn, invalidRow);
                PART_OrdersDataGrid.SelectedItems.Clear();
                PART_OrdersDataGrid.SelectedItems.Add(dataContext.Order.Items.ElementAt(invalidRow));

                //При провале валидации есть сбои нужно сделать второй раз перемещение. Пока второй раз выполняется CellBeginEdit
                cell.BeginCellEdit();
                cell.BeginCellEdit();
            }
        }

        /// <summary>
        /// Производит отписку от событий во ViewModel
        /// </summary>
        /// <param name="viewModelId"></param>
        private void Dispose(string viewModelId)
        {
            // Отписка от события изменения таблицы заказа
            eventsAggregator.RemoveCallBack<OperationElementsStateChangedEventArgs>(OrdersListChanged);

            // Отписка от события родительской модели
            dataContext.InvalidOrderRecord -= DataContext_InvalidOrderRecord;
            // Raised through ViewClosing with the closing model's id, which is ignored. Scanner
            // handlers are not touched here; they stay until OnDetachedFromVisualTree removes
            // them.
            dataContext.ViewClosing -= Dispose;
        }

        /// <summary>
        /// A barcode from the scanner goes through the screen's barcode chain (a known item goes on the order).
        /// </summary>
        private void SetScannedItem(string barcode)
        {
            // The search is posted to the UI thread and the returned task is discarded. Leading
            // and trailing '\n' and '\r' characters are trimmed first, so "ABC\r\n" is searched as
            // "ABC".
            _ = Dispatcher.UIThread.InvokeAsync(() => dataContext.SearchItems(barcode.Trim('\n', '\r')));
        }

        /// <summary>
        /// Заполняет таблицу ордера данными
        /// </summary>
        /// <param name="barcode">данные для заполнения</param>
        private void SetScannedOrdersData(string barcode)
        {
            // Only '\n' is trimmed here, unlike in SetScannedItem, so "ABC\r\n" is written as
            // "ABC\r". Nothing is written when no entry cell is tracked at the time the dispatcher
            // runs the action.
            Dispatcher.UIThread.InvokeAsync(() =>
           {
               if (OrdersTableCell is not null)
               {
                   OrdersTableCell.Text = barcode.Trim('\n');
               }
           });
        }

        /// <summary>
        /// Вызывается, когда заполняется новая строка в таблице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrdersDataGrid_NewRowLoaded(object sender, DataGridRowEventArgs e)
        {
            // A newly loaded row restarts editing of the first editable column only when no entry
            // text box is tracked and the grid is scrolling under program control.
            if (OrdersTableCell is null && PART_OrdersDataGrid.IsScrollingProgrammatically)
            {
                PART_OrdersDataGrid.CellBeginEdit(EditableColumnsIndexes[0], -1);
            }
        }

        /// <summary>
        /// TextBoxItemName_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxItemName_KeyDown(object sender, KeyEventArgs e)
        {
            // On Enter, empty text or text that is not a barcode calls AddItemsToOrder with null
            // when the search results are empty, or with the results when there is exactly one
            // item. Two or more results, or a valid barcode, add nothing here.
            if (sender is TextBox ordersTableCell && e.Key == Key.Enter)
            {
                if (string.IsNullOrEmpty(ordersTableCell.Text) || !validationService.IsBarcode(ordersTableCell.Text))
                {
                    if (dataContext.Items.Count == 0)
                    {
                        this.dataContext.AddItemsToOrder(null);
                    }
                    else if (dataContext.Items.Count == 1)
                    {
                        this.dataContext.AddItemsToOrder(dataContext.Items);
                    }
                }

                // Enter is marked handled in every case, so it stops routing past this handler.
                e.Handled = true;
            }
        }

        private void SearchItemsByText(string text)
        {
            // Passes the text to the view model's search and does nothing when dataContext is
            // null.
            dataContext?.SearchItems(text);
        }
    }
}
