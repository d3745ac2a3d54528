using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using AvaloniaControls11.Controls.PrintForm.Models;
using AxisDomain.Interfaces;
using AxisInfrastructure.Commands;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Attributes;
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Commands.Common;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.ViewModels.Operations
{
    /// <summary>
    /// Base of the purchase, sale, refund and stock-taking screens. It holds the order with its lines
    /// and customer, the item, group and partner lists with the item search, the barcode chain
    /// (standard barcode, then scale or other barcode, then "not found", then a name search), the save
    /// chain (operation, stock, print preview) and the payment panel state.
    /// </summary>
    /// <typeparam name="SG">Serialization groups of the program.</typeparam>
    /// <typeparam name="ScT">Scales models of the program.</typeparam>
    public abstract class OperationViewModel<SG, ScT> : ViewModelBase where SG : Enum where ScT : class
    {
        #region Protected fields

        protected readonly EOperTypes operType;
        protected readonly IConfigurationService configuration;
        protected readonly IDocumentService documentService;
        protected readonly ISearchService searchService;
        protected readonly IModelsService modelsService;
        protected readonly IDialogBoxService dialogBoxService;
        protected readonly IPrintService printService;
        protected readonly IScalesService<ScT> scalesService;
        protected readonly ISerializationService<SG, ESerializationKeys> printViewSerializationService;
        protected readonly SG initPrintViewSerializationServiceKey;
        protected readonly SG initSerializationServiceKey;
        protected readonly IOperationHeaderRepository operationHeaderRepository;
        protected readonly IStoreRepository storeRepository;
        protected readonly IPaymentTypesRepository paymentTypesRepository;
        protected readonly IItemRepository itemRepository;
        protected readonly IItemsCodesRepository itemsCodesRepository;
        protected readonly IItemsGroupRepository itemsGroupsRepository;
        protected readonly IVATsRepository vATsRepository;
        protected readonly IPartnerRepository partnerRepository;
        protected readonly IPartnersGroupRepository partnersGroupsRepository;
        protected readonly INomenclatureHelper nomenclatureHelper;

        /// <summary>Stage that stores the operation.</summary>
        protected IStage saveOrder;

        /// <summary>Stage that stores the stock records.</summary>
        protected IStage saveStockData;

        /// <summary>Stage that shows the print preview of the saved operation.</summary>
        protected IStage preparePrintView;

        #endregion

        private readonly IStage barcodeChain;
        private readonly List<IAxisItem> allItems = new();
        private readonly ObservableCollection<IAxisItem> items = new();
        private readonly ObservableCollection<IAxisGroup> itemsGroups = new();
        private readonly List<IAxisPartner> partners = new();
        private IAxisGroup selectedItemsGroup;
        private string filterItemsString = string.Empty;
        private string searchedText = string.Empty;
        private string amountToPay = string.Empty;
        private string usn = string.Empty;
        private bool isPaymentPanelVisible;
        private bool isPayInCashPanelVisible;
        private bool isChoiceOfPartnerEnabled;
        private bool isSaleTitleReadOnly;
        private bool isNomenclatureChoiceEnable = true;
        private bool isOrderTableEnable = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationViewModel{SG, ScT}"/> class.
        /// </summary>
        protected OperationViewModel(EOperTypes operType, IConfigurationService configuration, IDocumentService documentService, ISearchService searchService,
            IModelsService modelsService, IDialogBoxService dialogBoxService, ISettingsService settingsService, ILoggerService loggerService,
            IValidationService validationService, ITranslationService translationService, IEventsAggregator eventsAggregator, IPrintService printService,
            IScalesService<ScT> scalesService, SG initPrintViewSerializationServiceKey, ISerializationService<SG, ESerializationKeys> printViewSerializationService,
            ISerializationService<SG, ESerializationKeys> serializationService, ISerializationService<SG, ESerializationKeys> serializationItems,
            ISerializationService<SG, ESerializationKeys> serializationPartners, SG initSerializationServiceKey, SG initSerializationItemsKey,
            SG initSerializationPartnersKey, IOperationHeaderRepository operationHeaderRepository, IStoreRepository storeRepository,
            IPaymentTypesRepository paymentTypesRepository, IItemRepository itemRepository, IItemsCodesRepository itemsCodesRepository,
            IItemsGroupRepository itemsGroupsRepository, IVATsRepository vATsRepository, IPartnerRepository partnerRepository,
            IPartnersGroupRepository partnersGroupsRepository)
            : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.operType = operType;
            this.configuration = configuration;
            this.documentService = documentService;
            this.searchService = searchService;
            this.modelsService = modelsService;
            this.dialogBoxService = dialogBoxService;
            this.printService = printService;
            this.scalesService = scalesService;
            this.printViewSerializationService = printViewSerializationService;
            this.initPrintViewSerializationServiceKey = initPrintViewSerializationServiceKey;
            this.initSerializationServiceKey = initSerializationServiceKey;
            this.operationHeaderRepository = operationHeaderRepository;
            this.storeRepository = storeRepository;
            this.paymentTypesRepository = paymentTypesRepository;
            this.itemRepository = itemRepository;
            this.itemsCodesRepository = itemsCodesRepository;
            this.itemsGroupsRepository = itemsGroupsRepository;
            this.vATsRepository = vATsRepository;
            this.partnerRepository = partnerRepository;
            this.partnersGroupsRepository = partnersGroupsRepository;
            SerializationService = serializationService;
            SerializationItems = serializationItems;
            SerializationPartners = serializationPartners;
            serializationService?.InitSerializationData(initSerializationServiceKey);
            serializationItems?.InitSerializationData(initSerializationItemsKey);
            serializationPartners?.InitSerializationData(initSerializationPartnersKey);

            nomenclatureHelper = NomenclatureHelper.CreateNomenclatureHelper(settingsService.Country, operationHeaderRepository);
            Order = new OrderModel(operType, operationHeaderRepository, settingsService, configuration, loggerService, validationService, nomenclatureHelper);
            ((System.ComponentModel.INotifyPropertyChanged)Order).PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IOrder.TotalAmount))
                {
                    this.RaisePropertyChanged(nameof(Change));
                }
            };

            // A scanned or typed text goes through the stages in this order; the first that
            // recognises it stops the chain, the name search always runs last.
            barcodeChain = new IsStandartBarcode(validationService, itemRepository, item => AddFoundItem(item, null));
            barcodeChain.SetNext(new IsNotStandartBarcode(validationService, itemRepository, itemsCodesRepository, AddFoundItem))
                        .SetNext(new ItemNotFoundByBarcode(validationService, () => _ = ItemNotFoundAction()))
                        .SetNext(new AddItemsToItemsList(FilterItems));

            IsPaymentSaleCommandAvailable = OperationDataIsAvailable;
            PerformOperationCommand = ReactiveCommand.Create(PerformOperation, OperationDataIsAvailable);
            AddItemsToOrderCommand = ReactiveCommand.Create<IList>(AddItemsToOrder);
            DeleteItemFromOrderCommand = ReactiveCommand.Create<IAxisOrderItem>(item => { if (item is not null && item.Item.Id != 0) Order.RemoveItem(item); });

            _ = LoadNomenclaturesAsync();
        }

        /// <summary>
        /// Occurs when the order failed its check: the invalid <see cref="EInvalidPropertyStates"/>
        /// (as a number) and the index of the line; (-1, -1) asks the view to go to the input line.
        /// </summary>
        public event Action<int, int> InvalidOrderRecord;

        #region Properties

        /// <summary>Gets the order (lines and customer) of the operation.</summary>
        public IOrder Order { get; }

        /// <summary>Gets the country of the program (decides e.g. whether the receipt number is shown).</summary>
        public ECountries Country => settingsService.Country;

        /// <summary>Gets the layouts of the screen.</summary>
        public ISerializationService<SG, ESerializationKeys> SerializationService { get; }

        /// <summary>Gets the layouts of the items table.</summary>
        public ISerializationService<SG, ESerializationKeys> SerializationItems { get; }

        /// <summary>Gets the layouts of the partners table.</summary>
        public ISerializationService<SG, ESerializationKeys> SerializationPartners { get; }

        /// <summary>Gets the items matching the search (and the chosen group).</summary>
        public ObservableCollection<IAxisItem> Items => items;

        /// <summary>Gets the item groups: the top-level group ("all") with the stored groups as its children.</summary>
        public ObservableCollection<IAxisGroup> ItemsGroups => itemsGroups;

        /// <summary>Gets the partners to choose the customer from.</summary>
        public IReadOnlyList<IAxisPartner> Partners => partners;

        /// <summary>Gets or sets the group the item list is limited to.</summary>
        public IAxisGroup SelectedItemsGroup
        {
            get => selectedItemsGroup;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedItemsGroup, value);
                FilterItems(filterItemsString);
            }
        }

        /// <summary>Gets or sets the search text of the input line; setting it runs the barcode chain.</summary>
        public string FilterItemsString
        {
            get => filterItemsString;
            set
            {
                // The box hands the same text on more than once (its presenter too), and a found barcode clears it: the
                // search runs once the box has taken the text, so a barcode goes on the order once.
                if (filterItemsString != (value ?? string.Empty))
                {
                    this.RaiseAndSetIfChanged(ref filterItemsString, value ?? string.Empty);
                    string text = filterItemsString;
                    Avalonia.Threading.Dispatcher.UIThread.Post(() => _ = SearchItems(text));
                }
            }
        }

        /// <summary>Gets or sets the sum the customer pays.</summary>
        public string AmountToPay
        {
            get => amountToPay;
            set
            {
                this.RaiseAndSetIfChanged(ref amountToPay, value ?? string.Empty);
                this.RaisePropertyChanged(nameof(Change));
            }
        }

        /// <summary>Gets the change: the sum paid less the order's total (0 while the sum is smaller).</summary>
        public string Change
        {
            get
            {
                decimal paid = decimal.TryParse(amountToPay.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal sum) ? sum : 0M;
                return Math.Max(0M, paid - Order.TotalAmount).ToString(settingsService.PriceFormat, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Gets or sets the unique sale number of the operation.</summary>
        public string USN
        {
            get => usn;
            set => this.RaiseAndSetIfChanged(ref usn, value ?? string.Empty);
        }

        /// <summary>Gets a value that is false while the operation is being saved.</summary>
        public BehaviorSubject<bool> OperationDataIsAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>Gets when a payment may be started.</summary>
        public IObservable<bool> IsPaymentSaleCommandAvailable { get; }

        /// <summary>Gets or sets the payment command (the sale screen sets it).</summary>
        public IReactiveCommand PaymentSaleCommand { get; protected set; }

        /// <summary>Gets the command that checks the order and runs the operation's save (or payment) stages.</summary>
        public ReactiveCommand<Unit, Unit> PerformOperationCommand { get; }

        /// <summary>Gets the command that puts the given items on the order.</summary>
        public ReactiveCommand<IList, Unit> AddItemsToOrderCommand { get; }

        /// <summary>Gets the command that removes a line from the order.</summary>
        public ReactiveCommand<IAxisOrderItem, Unit> DeleteItemFromOrderCommand { get; }

        public bool IsPaymentPanelVisible { get => isPaymentPanelVisible; set => this.RaiseAndSetIfChanged(ref isPaymentPanelVisible, value); }

        public bool IsPayInCashPanelVisible { get => isPayInCashPanelVisible; set => this.RaiseAndSetIfChanged(ref isPayInCashPanelVisible, value); }

        public bool IsChoiceOfPartnerEnabled { get => isChoiceOfPartnerEnabled; set => this.RaiseAndSetIfChanged(ref isChoiceOfPartnerEnabled, value); }

        public bool IsSaleTitleReadOnly { get => isSaleTitleReadOnly; set => this.RaiseAndSetIfChanged(ref isSaleTitleReadOnly, value); }

        public bool IsNomenclatureChoiceEnable { get => isNomenclatureChoiceEnable; set => this.RaiseAndSetIfChanged(ref isNomenclatureChoiceEnable, value); }

        public bool IsOrderTableEnable { get => isOrderTableEnable; set => this.RaiseAndSetIfChanged(ref isOrderTableEnable, value); }

        #endregion

        #region Public methods

        /// <summary>
        /// Runs a scanned or typed text through the barcode chain: a known barcode puts its item on
        /// the order, an unknown barcode runs <see cref="ItemNotFoundAction"/>, other text filters
        /// the item list by name or code.
        /// </summary>
        public async Task SearchItems(string text)
        {
            try
            {
                searchedText = text ?? string.Empty;
                await barcodeChain.Invoke(text ?? string.Empty);
            }
            catch (Exception exception)
            {
                loggerService.RegisterError(this, exception, nameof(SearchItems));
            }
        }

        /// <summary>
        /// Puts items on the order, each on the input line (quantity 1), a new input line after it.
        /// With no items the search is cleared and the view is sent back to the input line.
        /// </summary>
        public void AddItemsToOrder(IList items = null)
        {
            if (items is null || items.Count == 0)
            {
                InvalidOrderRecord?.Invoke(-1, -1);
                return;
            }

            foreach (IAxisItem item in items.OfType<IAxisItem>().ToList())
            {
                AddToOrder(item, 1M, EBarcodeTypes.Standart);
            }

            filterItemsString = string.Empty;
            this.RaisePropertyChanged(nameof(FilterItemsString));
            FilterItems(string.Empty);
        }

        /// <summary>Limits the item list to the item of a barcode; tells whether there is one.</summary>
        public async Task<bool> FindItem(string barcode)
        {
            IBaseItem found = string.IsNullOrEmpty(barcode) ? null : await itemRepository.GetItemByBarcodeAsync(barcode.Trim('\n'));
            if (found is null)
            {
                return false;
            }

            items.Clear();
            items.Add(allItems.FirstOrDefault(i => i.Id == found.Id) ?? CreateItem(found));
            this.RaisePropertyChanged(nameof(Items));
            return true;
        }

        /// <summary>Makes the partner with this discount card the order's customer; tells whether there is one.</summary>
        public async Task<bool> FindPartnerByCardNumber(string cardNumber)
        {
            IAxisPartner partner = partners.FirstOrDefault(p => !string.IsNullOrEmpty(p.DiscountCard) && p.DiscountCard == cardNumber?.Trim('\n'));
            if (partner is null)
            {
                IBasePartner stored = string.IsNullOrEmpty(cardNumber) ? null : await partnerRepository.GetPartnerByKeyAsync(cardNumber.Trim('\n'));
                partner = stored is null ? null : NomenclatureHelper.CreatePartnerInstance(configuration.DomainType, stored);
            }

            if (partner is null)
            {
                return false;
            }

            Order.UpdateCustomer(partner);
            return true;
        }

        /// <summary>
        /// Makes the partner the text names (name, tax or VAT number, discount card) the order's customer: a stored one or,
        /// unknown, one the user agrees to create (from the online catalogue, else named by the text); the models service's
        /// partner rules decide whether it is stored. Tells whether the order has the partner.
        /// </summary>
        public async Task<bool> FindPartner(string text)
        {
            string key = text?.Trim() ?? string.Empty;
            IAxisPartner partner = key.Length == 0 ? null : partners.FirstOrDefault(p => string.Equals(p.Name, key, StringComparison.CurrentCultureIgnoreCase)
                || p.TaxNumber == key || p.VATNumber == key || p.DiscountCard == key);
            if (partner is null && key.Length > 0 && modelsService is not null)
            {
                IPartner found = await modelsService.FindPartnerAsync(key);
                if (found is null || found.Id == 0)
                {
                    if (await dialogBoxService.ShowYesNoDialogAsync(translationService.LocalizeInterface("msgCreateNewPartner"),
                        translationService.LocalizeInterface("strAttention")) != EDialogBoxResults.Yes)
                    {
                        return false;
                    }

                    bool isNumber = key.All(char.IsDigit);
                    IPartner created = found ?? (IPartner)await new Infrastructure.Commands.Partner.CreateNewPartner(
                        new Infrastructure.Models.BaseModels.PartnerModel { Name = isNumber ? string.Empty : key, TaxNumber = isNumber ? key : string.Empty },
                        translationService).Invoke(key);
                    if (created is Infrastructure.Models.BaseModels.PartnerModel model)
                    {
                        model.Group ??= (await partnersGroupsRepository.GetGroupsAsync())?.FirstOrDefault();
                    }

                    found = await modelsService.SavePartnerAsync(created) ? created : null;
                }

                IBasePartner stored = found is null ? null : await partnerRepository.GetPartnerByNameAsync(found.Name);
                if (stored is not null)
                {
                    partner = NomenclatureHelper.CreatePartnerInstance(configuration.DomainType, stored);
                    partners.Add(partner);
                    this.RaisePropertyChanged(nameof(Partners));
                }
            }

            if (partner is null)
            {
                return false;
            }

            Order.UpdateCustomer(partner);
            return true;
        }

        /// <summary>
        /// Reads the screen's stored state: whether a partner is chosen, and the last customer; an order without a
        /// customer goes to the default partner (the first stored one).
        /// </summary>
        public void DeserializeTempData()
        {
            IsChoiceOfPartnerEnabled = SerializationService[ESerializationKeys.ChoiceOfPartnerIsEnabled].ParseTo<bool>();
            int lastPartnerId = SerializationService[ESerializationKeys.LastPartnerID].ParseTo<int>();
            IAxisPartner partner = partners.FirstOrDefault(p => p.Id == lastPartnerId);
            if (IsChoiceOfPartnerEnabled && partner is not null)
            {
                Order.UpdateCustomer(partner);
            }
            else if (Order.Customer is null)
            {
                Order.UpdateCustomer(partners.FirstOrDefault());
            }
        }

        /// <summary>Stores the screen's state: whether a partner is chosen, and the last customer.</summary>
        public void SerializeTempData()
        {
            SerializationService[ESerializationKeys.ChoiceOfPartnerIsEnabled].SetValue(IsChoiceOfPartnerEnabled);
            SerializationService[ESerializationKeys.LastPartnerID].SetValue(Order.Customer?.Id ?? 0);
            SerializationService.Update();
        }

        #endregion

        #region Protected methods

        /// <summary>Builds the stages every operation shares (save operation, save stock, print preview).</summary>
        protected virtual void InitPaymentStages()
        {
            saveOrder = new SaveOrder(operType, operationHeaderRepository, loggerService);
            saveStockData = new SaveStockData(Order, storeRepository, dialogBoxService, translationService, loggerService);
            preparePrintView = new PrepareView(result =>
            {
                PreparePrintView(result);
                return Task.CompletedTask;
            });
        }

        /// <summary>Runs the stages of the operation once the order passed its check.</summary>
        protected abstract void PerformSpecificOperationStages();

        /// <summary>Builds the print preview of the saved operation (null when there is none).</summary>
        protected virtual IPrintViewModel? InitPrintViewDataContext(object? saveOperationResult) => null;

        /// <summary>Shows the print preview of the saved operation, then readies the screen for the next one.</summary>
        protected virtual void PreparePrintView(object saveOperationResult)
        {
            try
            {
                IPrintViewModel? printViewModel = InitPrintViewDataContext(saveOperationResult);
                if (printViewModel is not null)
                {
                    printViewModel.ViewClosingEvent += ClosePrintView;
                    PrintView = new AvaloniaControls11.Controls.PrintForm.PrintView(printViewModel);
                }
            }
            catch (Exception exception)
            {
                loggerService.RegisterError(this, exception, nameof(PreparePrintView));
            }

            PrepareView();
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
        }

        /// <summary>Readies the screen for a new operation: empty order with one input line, no customer, no sum.</summary>
        protected virtual void PrepareView()
        {
            Order.ClearItems();
            if (!IsChoiceOfPartnerEnabled)
            {
                Order.UpdateCustomer(partners.FirstOrDefault());
            }

            Order.AddDefaultItem();
            AmountToPay = string.Empty;
            IsSaleTitleReadOnly = false;
            IsPayInCashPanelVisible = false;
            _ = RefreshItemsAsync();
        }

        /// <summary>
        /// Runs when a scanned barcode names no item: offers to create it (without the models service
        /// the user is only told). The models service names it from the online catalogue (else the
        /// placeholder name); it gets the base measure, the first stored group and the standard (highest)
        /// VAT rate, is stored when it passes the item rules, and goes on the order.
        /// </summary>
        protected virtual async Task<bool> ItemNotFoundAction()
        {
            string barcode = searchedText.Trim('\n');
            if (modelsService is null)
            {
                await dialogBoxService.ShowOkDialogAsync(translationService.LocalizeInterface("msgItemNotFound"),
                    translationService.LocalizeInterface("strAttention"), EDialogBoxIcons.Warning);
                return true;
            }

            if (await dialogBoxService.ShowYesNoDialogAsync(translationService.LocalizeInterface("msgCreateNewItem"),
                translationService.LocalizeInterface("strAttention")) != EDialogBoxResults.Yes)
            {
                return true;
            }

            ItemModel item = (ItemModel)await NomenclatureHelper.CreateDefaultItemInstanceAsync(configuration, itemsCodesRepository,
                translationService.LocalizeInterface("strMeasureItem"), nomenclatureHelper);
            item.Barcode = barcode;
            item.Name = (await modelsService.FindItemAsync(barcode))?.Name;
            item.Group = itemsGroups.FirstOrDefault()?.Children.FirstOrDefault();
            IBaseVATGroup vat = (await vATsRepository.GetVATGroupsAsync() ?? new List<IBaseVATGroup>()).OrderByDescending(v => v.Value).FirstOrDefault();
            item.VATGroup = vat is null ? null : new VATGroupModel(vat);
            if (await modelsService.SaveItemAsync(item) && await itemRepository.GetItemByBarcodeAsync(barcode) is IBaseItem stored)
            {
                AddFoundItem(stored, null);
                await RefreshItemsAsync();
            }

            return true;
        }

        /// <inheritdoc/>
        protected override void CloseView()
        {
            Order.Dispose();
            base.CloseView();
        }

        #endregion

        #region Private methods

        private async void PerformOperation()
        {
            ValidationHelper validation = Order.Validate();
            if (!validation.IsValid)
            {
                string key = validation.InvalidProperty.GetType().GetField(validation.InvalidProperty.ToString())?
                    .GetCustomAttributes(typeof(LocalizationKeyAttribute), false).OfType<LocalizationKeyAttribute>().FirstOrDefault()?.Key;
                // An empty order has no particular cell (-1, -1), as the touch screen reports it.
                InvalidOrderRecord?.Invoke(validation.InvalidProperty == EInvalidPropertyStates.EmptyOrdersList ? -1 : (int)validation.InvalidProperty, validation.InvalidIndex);
                await dialogBoxService.ShowOkDialogAsync(translationService.LocalizeInterface(key ?? string.Empty),
                    translationService.LocalizeInterface("strAttention"), EDialogBoxIcons.Warning);
                return;
            }

            PerformSpecificOperationStages();
        }

        private void ClosePrintView()
        {
            if (PrintView?.DataContext is IPrintViewModel printViewModel)
            {
                printViewModel.ViewClosingEvent -= ClosePrintView;
            }

            PrintView = null;
        }

        private void AddFoundItem(IBaseItem baseItem, string? barcodeValue)
        {
            IAxisItem item = allItems.FirstOrDefault(i => i.Id == baseItem.Id) ?? CreateItem(baseItem);
            if (barcodeValue is null)
            {
                AddToOrder(item, 1M, EBarcodeTypes.Standart);
            }
            else
            {
                // A scale (or other weighed) barcode carries the quantity in thousandths.
                decimal qty = decimal.TryParse(barcodeValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value / 1000M : 1M;
                AddToOrder(item, qty, EBarcodeTypes.Scale);
            }

            filterItemsString = string.Empty;
            this.RaisePropertyChanged(nameof(FilterItemsString));
        }

        private void AddToOrder(IAxisItem item, decimal qty, EBarcodeTypes barcodeType)
        {
            if (Order.Items.Count == 0 || Order.Items.Last().Item.Id != 0)
            {
                Order.AddDefaultItem();
            }

            Order.UpdateLastOrderItem(item);
            IAxisOrderItem line = Order.Items.Last();
            line.Qty = qty;
            if (line is OrderItemModel orderItem)
            {
                orderItem.BarcodeType = barcodeType;
            }

            Order.SelectedItem = line;
            Order.AddDefaultItem();
            if (barcodeType == EBarcodeTypes.Standart && scalesService is not null && item.Measure == translationService.LocalizeInterface("strMeasureKilo"))
            {
                _ = WeighAsync(line);
            }
        }

        /// <summary>A weighed item (sold by the kilogram) takes its quantity from the scales, when they give one.</summary>
        private async Task WeighAsync(IAxisOrderItem line)
        {
            try
            {
                int grams = await scalesService.GetWeightAsync();
                if (grams > 0)
                {
                    line.Qty = grams / 1000M;
                }
            }
            catch (Exception exception)
            {
                loggerService.RegisterError(this, exception, nameof(WeighAsync));
            }
        }

        private void FilterItems(string text)
        {
            IEnumerable<IAxisItem> found = allItems;
            if (selectedItemsGroup is not null && selectedItemsGroup.Id != 0)
            {
                found = found.Where(i => i.Group?.Id == selectedItemsGroup.Id);
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                found = found.Where(i => (i.Name ?? string.Empty).Contains(text, StringComparison.CurrentCultureIgnoreCase)
                                      || (i.Code ?? string.Empty).StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
            }

            items.Clear();
            foreach (IAxisItem item in found)
            {
                items.Add(item);
            }

            this.RaisePropertyChanged(nameof(Items));
        }

        private IAxisItem CreateItem(IBaseItem baseItem) =>
            NomenclatureHelper.CreateItemInstance(baseItem, operationHeaderRepository, configuration, nomenclatureHelper);

        private async Task LoadNomenclaturesAsync()
        {
            try
            {
                itemsGroups.Clear();
                IAxisGroup top = NomenclatureHelper.GetTopLevelGroup(translationService.LocalizeInterface("strAll"));
                foreach (IBaseGroup group in await itemsGroupsRepository.GetGroupsAsync() ?? new List<IBaseGroup>())
                {
                    top.AddChild(NomenclatureHelper.CreateGroupInstance(configuration.DomainType, (uint)group.Id, group.Path ?? string.Empty,
                        group.Name ?? string.Empty, (decimal)group.Discount));
                }

                itemsGroups.Add(top);
                this.RaisePropertyChanged(nameof(ItemsGroups));

                partners.Clear();
                foreach (IBasePartner partner in await partnerRepository.GetPartnersAsync() ?? new List<IBasePartner>())
                {
                    partners.Add(NomenclatureHelper.CreatePartnerInstance(configuration.DomainType, partner));
                }

                this.RaisePropertyChanged(nameof(Partners));
                await RefreshItemsAsync();
                // The screen read its stored partner before the partners were here.
                DeserializeTempData();
            }
            catch (Exception exception)
            {
                loggerService.RegisterError(this, exception, nameof(LoadNomenclaturesAsync));
            }
        }

        private async Task RefreshItemsAsync()
        {
            try
            {
                allItems.Clear();
                foreach (IBaseItem baseItem in await itemRepository.GetItemsAsync() ?? new List<IBaseItem>())
                {
                    allItems.Add(CreateItem(baseItem));
                }

                FilterItems(filterItemsString);
            }
            catch (Exception exception)
            {
                loggerService.RegisterError(this, exception, nameof(RefreshItemsAsync));
            }
        }

        #endregion
    }
}
