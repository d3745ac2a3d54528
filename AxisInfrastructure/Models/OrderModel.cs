/*
 * Keeps an order's rows in an observable collection and mirrors each added, replaced or removed
 * product into a domain operation object (sale, purchase, refund or stock taking) that the
 * constructor picks from the operation type. Row changes raise TotalAmount and Items notifications
 * and CollectionChanged events for the UI. Storage data is prepared by invoking the head of a
 * four-stage chain; all stages share storageList and Items. GetNonSyncronizedStockData later looks
 * up stock elements in storageList by Id, so records missing from that list are logged and
 * dropped. Dispose detaches the handlers that the constructor, the add methods and the stages
 * attach.
 */
namespace AxisInfrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using AxisDomain.Enums;
    using AxisDomain.Interfaces;
    using AxisDomain.Nomenclatures;
    using AxisDomain.Operations;
    using AxisDomain.Operations.OperationElement;
    using AxisInfrastructure.Commands;
    using AxisInfrastructure.Enums;
    using AxisInfrastructure.Helpers;
    using AxisInfrastructure.Interfaces;
    using AxisInfrastructure.Services.ActivityObserver;
    using AxisInfrastructure.Services.Configuration;
    using BuildingBlocks.Commands;
    using BuildingBlocks.Repositories;
    using BuildingBlocks.Repositories.Models;
    using BuildingBlocks.Services.ActivityObserver;
    using BuildingBlocks.Services.Logger;
    using BuildingBlocks.Services.Settings;
    using BuildingBlocks.Services.Validation;
    using Infrastructure.Models.BaseModels;
    using Telbebex.CommonLibrary;
    using Telbebex.CommonLibrary.Enums;
    using ReactiveUI;

    /// <summary>
    /// Contains methods for processing order information.
    /// </summary>
    public class OrderModel : BaseModel, IOrder
    {
        /// <summary>
        /// Process-wide singleton that tracks which partners and items are currently active; every
        /// add or remove of a customer or row is mirrored here.
        /// </summary>
        private readonly IActivityObserverService activityObserver;
        private readonly AxisOperation operation;

        private readonly IConfigurationService configuration;
        private readonly ILoggerService logger;
        private readonly ISettingsService settingsService;
        private readonly IValidationService validationService;
        private readonly INomenclatureHelper nomenclatureHelper;

        /// <summary>
        /// Backing list for Items; it may hold one trailing placeholder row whose item Id is 0,
        /// added by AddDefaultItem.
        /// </summary>
        private readonly ObservableCollection<IAxisOrderItem> items;
        /// <summary>
        /// Shared with all four stages and read by GetNonSyncronizedStockData and Dispose; the
        /// constructor creates it empty.
        /// </summary>
        private readonly IList<IBaseOperationDetails> storageList;
        private IAxisOrderItem selectedItem;

        /// <summary>
        /// Links of the stage chain; only purchaseOperation, the head, is invoked directly, in
        /// PrepareStorageData.
        /// </summary>
        private readonly IStage purchaseOperation;
        private readonly IStage saleOperation;
        private readonly IStage refundOperation;
        private readonly IStage revisionOperation;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderModel"/> class.
        /// </summary>
        /// <param name="operType">Type of the opration.</param>
        /// <param name="headerRepository">Storage header related data repository.</param>
        /// <param name="settingsService">Application settings service.</param>
        /// <param name="configuration">Application configuration service.</param>
        /// <param name="validationService">Validation service.</param>
        /// <param name="nomenclatureHelper">Provides methods for items adding to order, changing price and amount.</param>
        /// <param name="logger">Logger service.</param>
        public OrderModel(EOperTypes operType, IOperationHeaderRepository headerRepository, ISettingsService settingsService, IConfigurationService configuration, ILoggerService logger, IValidationService validationService, INomenclatureHelper nomenclatureHelper)
        {
            items = new ObservableCollection<IAxisOrderItem>();
            storageList = new List<IBaseOperationDetails>();
            this.settingsService = settingsService;
            this.configuration = configuration;
            this.logger = logger;
            this.validationService = validationService;
            this.nomenclatureHelper = nomenclatureHelper;
            activityObserver = Infrastructure.Services.ActivityObserver.ActivityObserverService.Instance;

            // Every stage gets the same storageList and Items references plus the handler that
            // copies storage record Ids back onto order rows.
            this.purchaseOperation = new PreparePurchaseStorageData(headerRepository, storageList, this.Items, this.StorageDataRecord_PropertyChanged);
            this.saleOperation = new PrepareSaleStorageData(storageList, this.Items, this.StorageDataRecord_PropertyChanged);
            this.refundOperation = new PrepareRefundOperationStorageData(headerRepository, storageList, this.Items, this.StorageDataRecord_PropertyChanged);
            this.revisionOperation = new PrepareStockTakingStorageData(storageList, this.Items, this.StorageDataRecord_PropertyChanged);
            // Chain order is purchase, then sale, refund and stock taking; the operation type
            // given to the head decides the result.
            this.purchaseOperation.SetNext(this.saleOperation).SetNext(this.refundOperation).SetNext(this.revisionOperation);

            // All four supported types build their operation from the same configuration values;
            // any other type throws, so a constructed model always has a non-null operation.
            switch (operType)
            {
                case EOperTypes.Sale:
                    this.operation = new AxisSale(configuration.DomainMode, configuration.LotMethod, configuration.ControlStates.ToList(), configuration.OperationsPriceMode[operType], this.nomenclatureHelper);
                    break;
                case EOperTypes.Purchase:
                    this.operation = new AxisPurchase(configuration.DomainMode, configuration.LotMethod, configuration.ControlStates.ToList(), configuration.OperationsPriceMode[operType], this.nomenclatureHelper);
                    break;
                case EOperTypes.Refund:
                    this.operation = new AxisRefund(configuration.DomainMode, configuration.LotMethod, configuration.ControlStates.ToList(), configuration.OperationsPriceMode[operType], this.nomenclatureHelper);
                    break;
                case EOperTypes.StockTaking:
                    this.operation = new AxisStockTaking(configuration.DomainMode, configuration.LotMethod, configuration.ControlStates.ToList(), configuration.OperationsPriceMode[operType], this.nomenclatureHelper);
                    break;
                default:
                    throw new NotImplementedException($"Operation type '{operType.ToString()}' is not implemented.");
            }

            // Lets stock changes in the domain operation refresh every row's BalanceQty; Dispose
            // removes this subscription.
            this.operation.StockDataChanged += this.StockDataChanged;
        }
        /// <inheritdoc/>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Gets List of order items.
        /// </summary>
        public IReadOnlyCollection<IAxisOrderItem> Items => this.items;

        /// <summary>
        /// Gets Customer.
        /// </summary>
        public IAxisPartner Customer { get; private set; }

        /// <summary>
        /// Gets Calculated total amount of order.
        /// </summary>
        public decimal TotalAmount => this.items.Sum(i => i.Amount);

        /// <summary>
        /// Gets or sets Selected ordered item.
        /// </summary>
        public IAxisOrderItem SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this.selectedItem, value);
            }
        }

        /// <summary>
        /// Gets the last input item in order.
        /// </summary>
        public IAxisOrderItem InputItem => this.items.FirstOrDefault(i => i.Id == 0);

        /// <inheritdoc/>
        /// <param name="customer">Customer - <see cref="IPartner"/>.</param>
        public void UpdateCustomer(IAxisPartner customer)
        {
            // The previous customer is unregistered before the new one is registered; on the first
            // call Customer is still null and that null is passed to the observer.
            this.activityObserver.RemoveActivePartner(this.Customer);
            this.activityObserver.AddNewActivePartner(customer);

            this.Customer = customer;
            this.RaisePropertyChanged("Customer");

            // A null customer only clears the property; the domain operation keeps whatever
            // customer it had.
            if (this.Customer is not null)
            {
                AxisCompany company = this.Customer.ParseTo<AxisCompany>();

                // Discounts apply only to sales, so for other types the group discount is zeroed
                // on the partner and on the parsed company before the operation receives it.
                if (this.operation.OperationType != EOperTypes.Sale)
                {
                    this.Customer.Group.Discount = 0;
                    company.Group.UpdateDiscount(0);
                }

                this.operation.SetCustomer(company);

                // Only saved rows (Id above 0) re-raise Discount so their amounts refresh with the
                // new customer's discount; the placeholder row is skipped.
                foreach (IAxisOrderItem item in this.Items)
                {
                    if (item.Id > 0)
                    {
                        item.InvokePropertyChangedEvent("Discount");
                    }
                }

                this.RaisePropertyChanged("TotalAmount");
            }
        }

        /// <inheritdoc/>
        public bool AddDefaultItem()
        {
            // Adds a placeholder only when the list is empty or the last row holds a real item, so
            // at most one trailing blank row exists. Example: rows [item Id 5] adds a row and
            // returns true; rows [item Id 5, item Id 0] returns false.
            if (this.items.Count == 0 || (this.items.Count > 0 && this.items[this.items.Count - 1].Item.Id != 0))
            {
                IAxisOrderItem itemToAdd = Helpers.NomenclatureHelper.CreateDefaultOrderItem(this.configuration, this.settingsService, this.operation.OperationType, this.validationService, this.nomenclatureHelper);
                // The handler makes later Qty, Price or Discount edits on this row refresh
                // TotalAmount.
                itemToAdd.PropertyChanged += new PropertyChangedEventHandler(this.OrdersElement_PropertyChanged);
                this.items.Add(itemToAdd);
                this.SelectedItem = itemToAdd;
                this.RaisePropertyChanged("Items");
                this.CollectionChanged?.Invoke(
                    this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemToAdd));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        /// <param name="item">Item - <see cref="IAxisItem"/>.</param>
        public void AddNewItem(IAxisItem item)
        {
            // A newly added item always starts with quantity 1, using the price mode configured
            // for this operation type.
            OrderItemModel itemToAdd = new OrderItemModel(item, this.operation.OperationType, this.configuration.OperationsPriceMode[this.operation.OperationType], this.settingsService, this.validationService, this.nomenclatureHelper)
            {
                Qty = 1,
            };

            this.activityObserver.AddNewActiveItem(item);

            // The domain operation receives the product before the row reaches the observable
            // list, so its totals already include it when UI notifications fire.
            this.operation.AddProduct(itemToAdd.ParseTo<IAxisOperationProduct>());

            this.items.Add(itemToAdd);
            itemToAdd.PropertyChanged += new PropertyChangedEventHandler(this.OrdersElement_PropertyChanged);

            this.RaisePropertyChanged("TotalAmount");
            this.RaisePropertyChanged("Items");
            this.CollectionChanged?.Invoke(
                    this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemToAdd));
        }

        /// <inheritdoc/>
        /// <param name="item">Item - <see cref="IAxisOrderItem"/>.</param>
        public void UpdateItem(IAxisOrderItem item, int orderIndex)
        {
            // Assumes operation.ProductsList and items keep rows at the same positions; an
            // orderIndex outside ProductsList throws before any notification.
            this.operation.ProductsList[orderIndex].UpdateProduct(item.ParseTo<AxisProduct>());

            var itm = this.items[orderIndex];
            this.RaisePropertyChanged("TotalAmount");
            this.RaisePropertyChanged("Items");
        }

        /// <inheritdoc/>
        /// <param name="item">Item - <see cref="IAxisOrderItem"/>.</param>
        public void RemoveItem(IAxisOrderItem item)
        {
            this.activityObserver.RemoveActiveItem(item.Item);

            this.operation.RemoveProduct(item.ParseTo<IAxisOperationProduct>());
            // A new delegate with the same target and method removes the earlier subscription,
            // because delegate equality compares target and method.
            item.PropertyChanged -= new PropertyChangedEventHandler(this.OrdersElement_PropertyChanged);

            this.items.Remove(item);
            this.RaisePropertyChanged("TotalAmount");
            this.RaisePropertyChanged("Items");
            this.CollectionChanged?.Invoke(
                    this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
        }

        /// <inheritdoc/>
        public void ClearItems()
        {
            this.operation.ClearProductsList();
            // Walks backwards so removing index i never shifts rows not yet visited; the
            // operation's product list is cleared first in one call.
            for (int i = this.items.Count - 1; i >= 0; i--)
            {
                this.activityObserver.RemoveActiveItem(this.items[i].Item);

                this.items[i].PropertyChanged -= new PropertyChangedEventHandler(this.OrdersElement_PropertyChanged);
                this.items.Remove(this.items[i]);
            }

            this.RaisePropertyChanged("TotalAmount");
            this.RaisePropertyChanged("Items");
            // One Reset event is raised for the whole clear instead of a Remove event per row.
            this.CollectionChanged?.Invoke(
                    this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Overrides <see cref="IAxisOrderItem"/> selected item by user.
        /// Current item's quantity (cost, price, tax, discount) will reset to default,
        /// only the name of the product and its measurement will change.
        /// </summary>
        /// <param name="item">New item from search.</param>
        /// <returns>Is updated.</returns>
        public bool UpdateSelectedItem(IAxisItem item)
        {
            // Returns false and changes nothing when no row is selected; otherwise the private
            // UpdateItem either bumps quantity or replaces the row's product.
            if (this.SelectedItem != null)
            {
                this.UpdateItem(this.SelectedItem, item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Update last order item with data from <paramref name="item"/>.
        /// </summary>
        /// <param name="item">New item from <see cref="IAxisItem"/>.</param>
        public void UpdateLastOrderItem(IAxisItem item)
        {
            // An empty order is left untouched; otherwise the last row, normally the placeholder,
            // receives the item.
            if (this.items.Count > 0)
            {
                this.UpdateItem(this.items[this.items.Count - 1], item);
            }
        }

        /// <summary>
        /// Checks the order for an empty items list and for invalid quantity, price or discount.
        /// </summary>
        /// <returns>Validation result - <see cref="ValidationHelper"/>.</returns>
        public ValidationHelper Validate()
        {
            // A list holding only the placeholder counts as empty and reports index -1; a list
            // with no rows at all is not caught here.
            if (this.items.Count == 1 && this.items[0].Item.Id == 0)
            {
                return new ValidationHelper(EInvalidPropertyStates.EmptyOrdersList, -1);
            }

            // Stock taking skips the row checks, so only the empty-list check applies to it.
            switch (this.operation.OperationType)
            {
                case EOperTypes.Purchase:
                case EOperTypes.Sale:
                case EOperTypes.Refund:
                    // Placeholder rows are skipped; the first failing row is returned, checked in
                    // the order Qty, Price, Discount. Example: a row with Qty 2, Price 10 and
                    // Discount 100 fails as InvalidDiscount, since the allowed range is 0 up to
                    // but not including 100.
                    for (int i = 0; i < this.items.Count; i++)
                    {
                        if (this.items[i].Item.Id != 0)
                        {
                            if (this.items[i].Qty == 0)
                            {
                                return new ValidationHelper(EInvalidPropertyStates.InvalidQty, i);
                            }
                            else if (this.items[i].Price == 0)
                            {
                                return new ValidationHelper(EInvalidPropertyStates.InvalidPrice, i);
                            }
                            else if (this.items[i].Discount < 0 || this.items[i].Discount >= 100)
                            {
                                return new ValidationHelper(EInvalidPropertyStates.InvalidDiscount, i);
                            }
                        }
                    }

                    break;
                default:
                    break;
            }

            // Reached when every check passes; callers receive the default ValidationHelper value.
            return default;
        }

        /// <summary>
        /// Updates collection with payment data.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<IList<IBaseOperationDetails>> PreparePaymentData()
        {
            // Builds the list on a thread-pool thread, reading items as they are when the task
            // runs.
            return await Task.Run(() =>
                {
                    IList<IBaseOperationDetails> paymentList = new List<IBaseOperationDetails>();
                    foreach (IAxisOrderItem item in this.items)
                    {
                        // Only rows with a saved item (Id above 0) are sent; the placeholder is
                        // left out.
                        if (item.Item.Id > 0)
                        {
                            // Quantity is converted to base units and price and VAT are divided by
                            // the same multiplier. Example: Qty 2 in a measure with multiplier 12
                            // and price 60 gives qty 24 at price 5; balance price, balance VAT,
                            // discount and amount pass through unchanged.
                            decimal qty = item.Qty * (decimal)item.SelectedMeasure.Multiplier;
                            paymentList.Add(new StorageItemModel(item.GetDomainModel<IAxisOperationProduct>().Id, 0, item.Item, qty, this.operation.OperationSign, item.BalancePrice, item.Price / (decimal)item.SelectedMeasure.Multiplier, item.BalanceVAT, item.VAT / (decimal)item.SelectedMeasure.Multiplier, item.Discount, item.Amount, item.Note, null));
                        }
                    }

                    return paymentList;
                });
        }

        /// <summary>
        /// Updates collection with storage data.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<IList<IBaseOperationDetails>> PrepareStorageData()
        {
            // The chain head's result must really be a Task<object>; any other task type throws
            // InvalidCastException at this cast.
            var temp = await (Task<object>)this.purchaseOperation.Invoke(this.operation.OperationType);

            // Only a list of IBaseOperationDetails is accepted; a null or other result is logged
            // and then thrown as NotImplementedException.
            if (temp != null && temp is IList<IBaseOperationDetails>)
            {
                return (IList<IBaseOperationDetails>)temp;
            }

            var exception = new NotImplementedException();
            this.logger.RegisterError(this, exception, "PrepareStorageData");
            throw exception;
        }

        /// <inheritdoc/>
        public IList<IBaseStore> GetNonSyncronizedStockData()
        {
            // Performs the domain operation first so that the non-synchronized stock elements
            // reflect this order.
            this.operation.Perform();

            IList<IBaseStore> stores = new List<IBaseStore>();
            IBaseStore storeData;

            foreach (AxisStockElement stockEl in this.operation.GetNonSyncronizedStockElements())
            {
                // Each stock element is matched to the storage record with the same Id; if
                // storageList was never filled, every element ends up in the error log branch.
                IBaseOperationDetails data = this.storageList.FirstOrDefault(s => s.Id == (long)stockEl.Id);
                if (data != null)
                {
                    storeData = new StoreModel(0, stockEl.OperationType, data, data.Item, stockEl.Qty, stockEl.Price);
                    stores.Add(storeData);
                }
                else
                {
                    // Unmatched elements are logged and skipped, so the returned list can be
                    // shorter than the element list.
                    this.logger.RegisterError(
                        this,
                        $"Data for residues not identified: item id - {stockEl.ItemId}; qty - {stockEl.Qty}; price - {stockEl.Price}; operation type - {stockEl.OperationType}; date - {stockEl.DateTime}",
                        "GetNonSyncronizedStockData");
                }
            }

            return stores;
        }

        /// <inheritdoc/>
        public IList<IBaseStore> GetAccountedStockData()
        {
            IList<IBaseStore> stores = new List<IBaseStore>();

            // Wraps each accounted stock element as it is, with no lookup in storageList.
            foreach (AxisStockElement stockEl in this.operation.GetAccountedStockElements())
            {
                stores.Add(new StoreModel(stockEl));
            }

            return stores;
        }

        /// <inheritdoc/>
        public void RefreshStockData()
        {
            this.operation.RefreshStockData();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Expects every storage record to implement IAxisStorageItem; the as cast yields null
            // for one that does not, and the unsubscribe then throws.
            foreach (IBaseOperationDetails storage in this.storageList)
            {
                (storage as IAxisStorageItem).PropertyChanged -= new PropertyChangedEventHandler(this.StorageDataRecord_PropertyChanged);
            }

            // Unsubscribed before the operation is disposed, so no BalanceQty refresh runs during
            // or after disposal.
            this.operation.StockDataChanged -= this.StockDataChanged;
            this.operation.Dispose();

            foreach (IAxisOrderItem item in this.Items)
            {
                item.PropertyChanged -= new PropertyChangedEventHandler(this.OrdersElement_PropertyChanged);
            }

            // Customer may be null here if none was ever set; it is passed to the observer as is.
            this.activityObserver.RemoveActivePartner(this.Customer);
        }

        private void OrdersElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only edits that change a row's amount refresh TotalAmount; every other property name
            // is ignored.
            switch (e.PropertyName)
            {
                case "Qty":
                case "Price":
                case "Discount":
                    this.RaisePropertyChanged("TotalAmount");
                    break;
            }
        }

        /// <summary>
        /// Changes order item that has the same Id with added item, if <paramref name="ordersElement"/> Id is equals <paramref name="newItemData"/> id
        /// incriments Qty.
        /// </summary>
        /// <param name="ordersElement">Data from search result.</param>
        /// <param name="newItemData">Data from the first form from searched combobox.</param>
        private void UpdateItem(IAxisOrderItem ordersElement, IAxisItem newItemData)
        {
            // Picking the same item the row already holds just adds one to its quantity instead of
            // replacing it.
            if (ordersElement.Id == newItemData.Id)
            {
                ordersElement.Qty++;
                this.RaisePropertyChanged("TotalAmount");
                return;
            }

            // The row's old item is unregistered as active before the new one is registered.
            this.activityObserver.RemoveActiveItem(ordersElement.Item);
            this.activityObserver.AddNewActiveItem(newItemData);

            // As in UpdateCustomer, discounts are kept only for sales, so other types zero the new
            // item's group discount before it is set on the row.
            if (this.operation.OperationType != EOperTypes.Sale)
            {
                newItemData.Group.Discount = 0;
            }

            ordersElement.SetItem(newItemData);

            // The row's domain product, now built from the new item, is added to the operation.
            this.operation.AddProduct(ordersElement.GetDomainModel<IAxisOperationProduct>());

            ordersElement.InvokePropertyChangedEvent("Discount");
            ordersElement.InvokePropertyChangedEvent("Amount");

            // The row changed in place rather than being added or removed, so a Reset event asks
            // listeners to re-read the whole list.
            this.CollectionChanged?.Invoke(
                    this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            this.RaisePropertyChanged("TotalAmount");
        }

        private void StorageDataRecord_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IAxisStorageItem temp;
            // Ignores senders that are not storage records; any property change on a record
            // triggers the lookup, whatever its name.
            if (sender is not null && (temp = sender as IAxisStorageItem) is not null)
            {
                // Links a storage record back to its row through the row's domain product Id and
                // the record's UniqueIdentifier, then copies the record's Id onto the row; a
                // record with no matching row changes nothing.
                IAxisOrderItem item = this.Items.FirstOrDefault(i => i.GetDomainModel<IAxisOperationProduct>().Id.Equals(temp.UniqueIdentifier));
                if (item != null)
                {
                    item.UpdateId(temp.Id);
                }
            }
        }

        private void StockDataChanged()
        {
            // Every row, including the placeholder, re-raises BalanceQty so bound views read the
            // new stock balance.
            foreach (IAxisOrderItem item in this.Items)
            {
                item.InvokePropertyChangedEvent("BalanceQty");
            }
        }
    }
}
