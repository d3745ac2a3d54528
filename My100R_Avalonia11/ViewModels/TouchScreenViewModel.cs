/*
 * Drives the touch sale screen. It builds the base sale view model from services resolved through
 * the Splat locator, then adds paging over the nomenclature Items, a cash keypad that edits
 * AmountToPay at CaretIndex, quantity buttons and a system keyboard toggle. For paging,
 * ItemsSection is the visible page and CurrentSectionIndex and SectionCounts are the page number
 * and page count. lastItemIndex is the position in Items just after the page; the navigation
 * methods and PrepareItemsSection move it, and the back and forward subjects gate those commands.
 * One PropertyChanged handler reacts to changes of Items, page size, groups, the selected group,
 * the amount and the cash panel. Paying validates the order, locks the order table and item
 * choice, and forwards to the base payment command; the lock lifts after print preparation or when
 * an event reports that busy work has ended.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;

using ReactiveUI;

using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;

using AxisInfrastructure.Enums;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.ViewModels.Operations;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Interfaces;

using Infrastructure.Models.Payment;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Messanger;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.OnScreenKeyboard;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;

using My100R_Avalonia11.Enums;
using Infrastructure.Extensions;
using Infrastructure.Enums.AxisUno;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.OnScreenKeyboard;
using Avalonia.Input;
using System.Windows.Input;

namespace My100R_Avalonia11.ViewModels
{
    /// <summary> Модель представления сенсорного экрана продажи. </summary>
    public class TouchScreenViewModel : SaleViewModel<ESerializationGroups, EScalesModels>
    {
        /// <summary> Сервис работы на виртуальной клавиатуре. </summary>
        private readonly IOnScreenKeyboardService keyboardService;

        /// <summary> Базовые группы номенклатуры. </summary>
        private readonly ObservableCollection<IAxisGroup> baseGroups;

        /// <summary> Отображаемая структура базовых групп номенклатуры. </summary>
        private ReadOnlyObservableCollection<IAxisGroup> readOnlyBaseGroups;

        /// <summary> Список элементов текущей страницы. </summary>
        private ObservableCollection<IAxisItem> itemsSection;

        /// <summary> Индекс позиции курсора ввода суммы к оплате. </summary>
        private int caretIndex;

        /// <summary> Количество отображаемых элементов номенклатуры за одну страницу. </summary>
        private int itemsCountPerSection;

        /// <summary> Номер текущей страницы. </summary>
        private int currentSectionIndex;

        /// <summary> Количество страниц элементов номенклатуры. </summary>
        private int sectionCounts;

        /// <summary> Индекс элемента номенклатуры, следующего за последним элементом текущей страницы. </summary>
        private int lastItemIndex;

        /// <summary> Инициализирует новый экземпляр класса <see cref="TouchScreenViewModel"/>. </summary>
        public TouchScreenViewModel()
            : base(DependencyResolverExtensions.GetRequiredService<IConfigurationService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IPaymentService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IErrorProvider<DeviceErrorDescription>>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IDocumentService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<ISearchService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IModelsService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IDialogBoxService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<ISettingsService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<ILoggerService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IValidationService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<ITranslationService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IEventsAggregator>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IPrintService>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IScalesService<EScalesModels>>(Splat.Locator.Current),
                   ESerializationGroups.Print,
                   DependencyResolverExtensions.GetRequiredService<ISerializationService<ESerializationGroups, 
                       ESerializationKeys>>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService
                       <ISerializationService<ESerializationGroups, ESerializationKeys>>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService
                       <ISerializationService<ESerializationGroups, ESerializationKeys>>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService
                       <ISerializationService<ESerializationGroups, ESerializationKeys>>(Splat.Locator.Current),
                   ESerializationGroups.POSScreen,
                   ESerializationGroups.POSScreen,
                   ESerializationGroups.PartnersNomenclature,
                   DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IOperationHeaderRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IStoreRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IPaymentTypesRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IItemRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IItemsCodesRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IItemsGroupRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IVATsRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IPartnerRepository>(Splat.Locator.Current),
                   DependencyResolverExtensions.GetRequiredService<IPartnersGroupRepository>(Splat.Locator.Current))
        {
            // The keyboard service is resolved after the base constructor runs. It decides below
            // whether the system keyboard button is enabled, and ShowScreenKeyboard toggles it.
            keyboardService = DependencyResolverExtensions.GetRequiredService
                <IOnScreenKeyboardService>(Splat.Locator.Current);

            Order.AddDefaultItem();
            // The base group list always starts with one top-level group labelled with the
            // localized "strAll" text. Further groups are appended when ItemsGroups changes, and
            // SelectedItemsGroup falls back to this first entry.
            baseGroups = new ObservableCollection<IAxisGroup> {NomenclatureHelper.GetTopLevelGroup(translationService.LocalizeInterface("strAll"))};
            // The view gets a read-only wrapper over the same collection, so groups appended to
            // baseGroups show up in BaseGroups while the view cannot change the list itself.
            readOnlyBaseGroups = new ReadOnlyObservableCollection<IAxisGroup>(baseGroups);
            itemsSection = new ObservableCollection<IAxisItem>();
            // Paging starts at page 1 of 1 with nothing shown. lastItemIndex is the position in
            // Items right after the last item on the current page, and every paging method works
            // from it.
            currentSectionIndex = 1;
            sectionCounts = 1;
            lastItemIndex = 0;

            IsCached = true;

            #region Команды

            // These two act on the record passed in by the view and have no availability gate. The
            // pair below acts on Order.SelectedItem and is gated by OperationDataIsAvailable.
            DecreaseSelectedItemQtyCommand = ReactiveCommand.Create<IAxisOrderItem>(DecreaseSelectedItemQty);
            IncreaseSelectedItemQtyCommand = ReactiveCommand.Create<IAxisOrderItem>(IncreaseSelectedItemQty);

            DecreaseItemQtyCommand = ReactiveCommand.Create(DecreaseItemQty, OperationDataIsAvailable);
            IncreaseItemQtyCommand = ReactiveCommand.Create(IncreaseItemQty, OperationDataIsAvailable);

            // Paying and opening the cash keypad are allowed only while OperationDataIsAvailable
            // allows it; key presses themselves are not gated.
            PaymentSaleCommand = ReactiveCommand.Create<EPaymentTypes>(PaymentSale, OperationDataIsAvailable);
            ChangeIsDigitalKeyboardVisibleCommand = ReactiveCommand.Create<EPaymentTypes>(ChangeIsDigitalKeyboardVisible, OperationDataIsAvailable);
            DigitalKeyCommand = ReactiveCommand.Create<object>(DigitalKeyPressed);

            ShowScreenKeyboardCommand = ReactiveCommand.Create(ShowScreenKeyboard, IsShowScreenKeyboardCommandAvailable);

            AddItemToOrderCommand = ReactiveCommand.Create<IAxisItem>(AddItemToOrder);
            // Back commands share IsBackCommandsAvailable and forward commands share
            // IsForwardCommandsAvailable. Both subjects start false and are updated from the page
            // number and page count in the property-changed handler.
            GoToStartItemsListCommand = ReactiveCommand.Create(GoToStartItemsList, IsBackCommandsAvailable);
            GoToPreviousItemsSectionCommand = ReactiveCommand.Create(GoToPreviousItemsSection, IsBackCommandsAvailable);
            GoToNextItemsSectionCommand = ReactiveCommand.Create(GoToNextItemsSection, IsForwardCommandsAvailable);
            GoToEndItemsListCommand = ReactiveCommand.Create(GoToEndItemsList, IsForwardCommandsAvailable);
            #endregion Команды

            #region Установка начальных значений

            // The system keyboard button stays enabled only when the resolved keyboard service is
            // the Windows one. For any other service the subject pushes false and the command
            // cannot run.
            IsShowScreenKeyboardCommandAvailable.OnNext(keyboardService is WindowsOnScreenKeyboardService);
            #endregion

            // Every property reaction of this class goes through this one handler, which CloseView
            // removes again.
            PropertyChanged += TouchScreenViewModel_PropertyChanged;
            // A refused payment ends busy without a saved sale; the order and the items are free again.
            eventsAggregator.AddCallBack<IsBusyStateChangedEventArgs>(UnlockAfterPayment);
        }

        /// <summary> Представляет индекс позиции курсора ввода суммы к оплате. </summary>
        public int CaretIndex
        {
            get => caretIndex;
            set => this.RaiseAndSetIfChanged(ref caretIndex, value);
        }

        /// <summary> Представляет базовые группы номенклатуры. </summary>
        public ReadOnlyObservableCollection<IAxisGroup> BaseGroups => readOnlyBaseGroups;

        /// <summary> Представляет список элементов текущей страницы. </summary>
        public ObservableCollection<IAxisItem> ItemsSection
        {
            get => itemsSection;
            set => this.RaiseAndSetIfChanged(ref itemsSection, value);
        }

        /// <summary> Представляет количество отображаемых элементов номенклатуры за одну страницу. </summary>
        public int ItemsCountPerSection
        {
            get => itemsCountPerSection;
            set => this.RaiseAndSetIfChanged(ref itemsCountPerSection, value);
        }

        /// <summary> Представляет номер текущей страницы. </summary>
        public int CurrentSectionIndex
        {
            get => currentSectionIndex;
            set
            {
                // Values outside 1..SectionCounts are dropped silently and raise no change, so a
                // step past either end keeps the current page number. With 3 pages, setting 0 or 4
                // leaves the value as it was.
                if (value > 0 && value <= SectionCounts)
                {
                    this.RaiseAndSetIfChanged(ref currentSectionIndex, value);
                }
            }
        }

        /// <summary> Представляет количество страниц элементов номенклатуры. </summary>
        public int SectionCounts
        {
            get => sectionCounts;
            set => this.RaiseAndSetIfChanged(ref sectionCounts, value);
        }

        /// <summary> Общается с представлением для уведомления выбранной записи с ошибкой. </summary>
        public event Action<int, int> InvalidOrderRecord;

        /// <summary> Представляет команду уменьшения количества в записи платежа. </summary>
        public ReactiveCommand<IAxisOrderItem, Unit> DecreaseSelectedItemQtyCommand { get; }

        /// <summary> Представляет команду увеличения количества в записи платежа. </summary>
        public ReactiveCommand<IAxisOrderItem, Unit> IncreaseSelectedItemQtyCommand { get; }

        /// <summary> Представляет команду уменьшения количества в выбранной записи платежа. </summary>
        public IReactiveCommand DecreaseItemQtyCommand { get; }

        /// <summary> Представляет команду увеличения количества в выбранной записи платежа. </summary>
        public IReactiveCommand IncreaseItemQtyCommand { get; }

        /// <summary> Возвращает команду оплаты продажи. </summary>
        public ReactiveCommand<EPaymentTypes, Unit> PaymentSaleCommand { get; }

        /// <summary> Возвращает команду изменения видимости цифровой клавиатуры. </summary>
        public ReactiveCommand<EPaymentTypes, Unit> ChangeIsDigitalKeyboardVisibleCommand { get; }

        /// <summary> Представляет команду нажатия цифровой клавиши. </summary>
        public ReactiveCommand<object, Unit> DigitalKeyCommand { get; }

        /// <summary> Представляет команду отображения системной клавиатуры. </summary>
        public IReactiveCommand ShowScreenKeyboardCommand { get; }

        /// <summary> Оболочка команды демонстрации системной клавиатуры. </summary>
        public BehaviorSubject<bool> IsShowScreenKeyboardCommandAvailable { get; } = new(true);

        /// <summary> Представляет команду добавления выбранного товара к записи платежа. </summary>
        public ReactiveCommand<IAxisItem, Unit> AddItemToOrderCommand { get; }

        /// <summary> Представляет команду перехода к началу списка товаров. </summary>
        public IReactiveCommand GoToStartItemsListCommand { get; }

        /// <summary> Представляет команду перехода к предыдущей странице списка товаров. </summary>
        public IReactiveCommand GoToPreviousItemsSectionCommand { get; }

        /// <summary> Оболочка команд "назад". </summary>
        public BehaviorSubject<bool> IsBackCommandsAvailable { get; } = new(false);

        /// <summary> Представляет команду перехода к следующей странице списка товаров. </summary>
        public IReactiveCommand GoToNextItemsSectionCommand { get; }

        /// <summary> Представляет команду перехода к концу списка товаров. </summary>
        public IReactiveCommand GoToEndItemsListCommand { get; }

        /// <summary> Оболочка команд "вперед". </summary>
        public BehaviorSubject<bool> IsForwardCommandsAvailable { get; } = new(false);

        /// <summary> Подготавливает данные к печати чека. </summary>
        /// <param name="saveOperationResult">Результат сохранения продажи.</param>
        protected override void PreparePrintView(object saveOperationResult)
        {
            // After a sale is saved, the base PrepareView resets the view and a not-busy event is
            // sent, which UnlockAfterPayment also receives. The two flags are set here as well, so
            // the order table and item choice become usable again.
            PrepareView();

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
            IsNomenclatureChoiceEnable = true;
            IsOrderTableEnable = true;
        }

        /// <summary> Обрабатывает событие неудачного поиска товара при помощи штрихкода. </summary>
        protected override async Task<bool> ItemNotFoundAction()
        {
            await dialogBoxService.ShowOkDialogAsync(translationService.LocalizeInterface("msgItemNotFound"),
                                                     translationService.LocalizeInterface("strAttention"),
                                                     EDialogBoxIcons.Warning);

            // After the warning, listeners are told that all operation elements are available
            // again, so a failed barcode lookup does not leave the screen locked.
            eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.AllAvalable));
            return true;
        }

        /// <summary> Обрабатывает событие изменения значения свойства. </summary>
        private void TouchScreenViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(AmountToPay):
                    // A sum typed with a leading dot, such as ".5", becomes "0.5", and the caret
                    // moves one place right so it stays after the same character. Setting
                    // AmountToPay runs this handler again, but the text no longer starts with a
                    // dot, so the change stops there.
                    if (AmountToPay.StartsWith("."))
                    {
                        AmountToPay = AmountToPay.Insert(0, "0");
                        CaretIndex++;
                    }
                    break;
                case nameof(IsPayInCashPanelVisible):
                    // While the cash keypad is shown, the order table and the item choice are
                    // locked; they unlock when it hides.
                    IsOrderTableEnable = !IsPayInCashPanelVisible;
                    IsNomenclatureChoiceEnable = !IsPayInCashPanelVisible;
                    break;
                case nameof(Items):
                    // An empty item list resets paging to page 1 of 1 with an empty page.
                    if (Items.Count == 0)
                    {
                        ItemsSection.Clear();
                        CurrentSectionIndex = 1;
                        SectionCounts = 1;
                        lastItemIndex = 0;
                        break;
                    }
                    // While the page size is still zero, only the first item is placed, once, and
                    // lastItemIndex becomes 1. When the size is set later, the
                    // ItemsCountPerSection case keeps this single item and fills the rest of the
                    // page.
                    if (ItemsCountPerSection == 0)
                    {
                        if (ItemsSection.Count == 0)
                        {
                            ItemsSection.Add(Items[0]);
                            lastItemIndex++;
                        }
                        break;
                    }
                    // A new non-empty item list rebuilds paging from the first page.
                    // InitItemsSection fills that page and recounts the pages.
                    CurrentSectionIndex = 1;
                    lastItemIndex = 0;
                    ItemsSection.Clear();
                    InitItemsSection(Items);
                    break;
                case nameof(ItemsGroups):
                    // The children of the first group in ItemsGroups are cloned and appended after
                    // the existing base groups. This case needs ItemsGroups to hold at least one
                    // group.
                    foreach (IAxisGroup additionGroup in ItemsGroups[0].Children)
                    {
                        baseGroups.Add(additionGroup.Clone());
                    };
                    break;
                case nameof(SelectedItemsGroup):
                    // The selected group is replaced by the first base group whose Path begins the
                    // selected Path, so picking a nested group selects its top-level base group.
                    // If none matches, the first base group is taken. Setting SelectedItemsGroup
                    // runs this case again, and then the chosen base group matches its own path.
                    IAxisGroup group = BaseGroups.FirstOrDefault(g => SelectedItemsGroup.Path.StartsWith(g.Path));
                    if (group != null)
                    {
                        SelectedItemsGroup = group;
                        break;
                    }
                    SelectedItemsGroup = BaseGroups[0];
                    break;
                case nameof(CurrentSectionIndex):
                case nameof(SectionCounts):
                    // These subjects feed the canExecute of the paging commands. On page 1 of 3,
                    // back is off and forward is on; on page 3 of 3 it is the reverse.
                    IsBackCommandsAvailable.OnNext(CurrentSectionIndex > 1);
                    IsForwardCommandsAvailable.OnNext(CurrentSectionIndex < SectionCounts);
                    break;
                case nameof(ItemsCountPerSection):
                    // A page with more than one item is cleared and paging restarts. The single
                    // item left by the zero-size case is kept, and InitItemsSection skips it by
                    // Id. With that item shown, lastItemIndex 1 and a new size of 10, the loop
                    // adds the next nine items and lastItemIndex reaches 10.
                    if (ItemsSection.Count > 1)
                    {
                        CurrentSectionIndex = 1;
                        lastItemIndex = 0;
                        ItemsSection.Clear();
                    }
                    InitItemsSection(Items);
                    break;
            }
        }

        /// <summary> Проверяет корректность данных записей. </summary>
        /// <returns> Признак корректности данных. </returns>
        private async Task<bool> IsValidData()
        {
            // Order.Validate reports whether the order is valid, which property failed and the
            // index of the failing record.
            ValidationHelper validateData = Order.Validate();

            if (!validateData.IsValid)
            {
                // Each kind of failure shows a localized warning, then InvalidOrderRecord tells
                // the view which record failed. The first argument is a fixed number per kind (3
                // quantity, 5 price, 6 discount and premium) and the second is the record index.
                switch (validateData.InvalidProperty)
                {
                    case EInvalidPropertyStates.EmptyTable:
                        await dialogBoxService.ShowOkDialogAsync(translationService.LocalizeInterface("msgEmptyTable"),
                                                                 translationService.LocalizeInterface("strAttention"),
                                                                 EDialogBoxIcons.Warning);
                        // An empty table has no record to point at, so both arguments are -1.
                        InvalidOrderRecord?.Invoke(-1, -1);
                        break;
                    case EInvalidPropertyStates.Qty:
                        // The name of the failing record's item is formatted into the message, and
                        // "!" is appended after formatting.
                        await dialogBoxService.ShowOkDialogAsync(string.Format(translationService.LocalizeInterface("msgEmptyQty"),
                                                                 Order.Items.ElementAt(validateData.InvalidIndex).Name) + "!",
                                                                 translationService.LocalizeInterface("strAttention"),
                                                                 EDialogBoxIcons.Warning);
                        InvalidOrderRecord?.Invoke(3, validateData.InvalidIndex);
                        break;
                    case EInvalidPropertyStates.Price:
                        await dialogBoxService.ShowOkDialogAsync(string.Format(translationService.LocalizeInterface("msgEmptyPrice"),
                                                                 Order.Items.ElementAt(validateData.InvalidIndex).Name) + "!",
                                                                 translationService.LocalizeInterface("strAttention"),
                                                                 EDialogBoxIcons.Warning);
                        InvalidOrderRecord?.Invoke(5, validateData.InvalidIndex);
                        break;
                    case EInvalidPropertyStates.DiscountAndPremium:
                        await dialogBoxService.ShowOkDialogAsync(translationService.LocalizeInterface("msgInvalidDiscount"),
                                                                 translationService.LocalizeInterface("strAttention"),
                                                                 EDialogBoxIcons.Warning);
                        InvalidOrderRecord?.Invoke(6, validateData.InvalidIndex);
                        break;
                    // Any other failure kind shows nothing, but the method still returns false for
                    // it.
                    default:
                        break;
                }
            }
            // Callers go on only on true; for false, the warning dialog has already been awaited.
            return validateData.IsValid;
        }

        /// <summary> Закрывает представление. </summary>
        protected override void CloseView()
        {
            // Both subscriptions made in the constructor are removed before the base closes the
            // view, so this view model stops reacting to its own properties and to busy events.
            PropertyChanged -= TouchScreenViewModel_PropertyChanged;
            eventsAggregator.RemoveCallBack<IsBusyStateChangedEventArgs>(UnlockAfterPayment);
            base.CloseView();
        }

        /// <summary> Unlocks the order and the items when the work that locked them ends. </summary>
        private void UnlockAfterPayment(IsBusyStateChangedEventArgs e)
        {
            // Only the end of busy work unlocks the screen; a busy-true event changes nothing.
            if (!e.IsBusy)
            {
                IsNomenclatureChoiceEnable = true;
                IsOrderTableEnable = true;
            }
        }

        /// <summary> Уменьшает количество выбранной позиции документа. </summary>
        private void DecreaseSelectedItemQty(IAxisOrderItem orderItem)
        {
            // The quantity never drops below 1 here: 2 becomes 1, and 1 stays 1.
            if (orderItem.Qty - 1 > 0)
            {
                orderItem.Qty--;
            }
            // The state event is sent whether or not the quantity changed.
            eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.AllowedNomenclatureChoiceTable));
        }

        /// <summary> Увеличивает количество выбранной позиции документа. </summary>
        private void IncreaseSelectedItemQty(IAxisOrderItem orderItem)
        {
            // There is no upper limit on the quantity.
            orderItem.Qty++;
            eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.AllowedNomenclatureChoiceTable));
        }

        /// <summary> Уменьшает количество выбранной позиции документа при помощи кнопок действий. </summary>
        private void DecreaseItemQty()
        {
            // Only a selected record whose item Id is not 0 is changed. Otherwise just the state
            // event is sent, the same event that follows a change.
            if (Order.SelectedItem != null && Order.SelectedItem.Item.Id != 0)
            {
                DecreaseSelectedItemQty(Order.SelectedItem);
                return;
            }
            eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.AllowedNomenclatureChoiceTable));
        }

        /// <summary> Увеличивает количество выбранной позиции документа при помощи кнопок действий. </summary>
        private void IncreaseItemQty()
        {
            if (Order.SelectedItem != null && Order.SelectedItem.Item.Id != 0)
            {
                IncreaseSelectedItemQty(Order.SelectedItem);
                return;
            }
            eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.AllowedNomenclatureChoiceTable));
        }

        /// <summary> Обрабатывает нажатие цифровых кнопок. </summary>
        private void DigitalKeyPressed(object digitalKey)
        {
            // The keypad sends either a Key, for Back and Enter, or a string, for a digit or the
            // dot. Any other value is ignored.
            switch (digitalKey)
            {
                case Key key:
                    switch (key)
                    {
                        case Key.Back:
                            // Back removes the character left of the caret: "12.5" with the caret
                            // at 4 becomes "12." with the caret at 3. Nothing happens on empty
                            // text or with the caret at 0.
                            if (AmountToPay.Length > 0 && CaretIndex > 0)
                            {
                                // The caret goes one back from where it was; the box may already
                                // have moved it when the text got shorter.
                                int caretIndex = CaretIndex - 1;
                                AmountToPay = AmountToPay.Remove(caretIndex, 1);
                                CaretIndex = caretIndex;
                            }
                            break;
                        case Key.Enter:
                            // The keypad is hidden before paying in cash (the sum is checked against
                            // the total).
                            IsPayInCashPanelVisible = false;
                            // PaymentSale validates the order again before paying.
                            PaymentSale(EPaymentTypes.Cash);
                            break;
                        default:
                            break;
                    }
                    break;
                case string digit:
                    // A second dot is refused, so the sum never holds more than one.
                    if (digit.Equals(".") && AmountToPay.Contains("."))
                    {
                        break;
                    }
                    // A character goes in at the caret and the caret moves past it: "12" with the
                    // caret at 2 plus "3" gives "123" with the caret at 3. A dot typed into empty
                    // text gives ".", which the property handler turns into "0." with the caret at
                    // 1; the increment here then moves the caret to 2, after the dot.
                    AmountToPay = AmountToPay.Insert(CaretIndex, digit);
                    CaretIndex++;
                    break;
            }
        }

        /// <summary> Изменяет видимость цифрового кейпада. </summary>
        private async void ChangeIsDigitalKeyboardVisible(EPaymentTypes paymentType)
        {
            // The panel opens only for a valid order, prefilled with the order total in the price
            // format. An invalid order leaves it hidden after the warning, and a panel that is
            // already shown is simply hidden.
            if (!IsPayInCashPanelVisible)
            {
                if (await IsValidData())
                {
                    AmountToPay = Order.TotalAmount.ToString(settingsService.PriceFormat);
                    IsPayInCashPanelVisible = !IsPayInCashPanelVisible;
                }
                return;
            }
            IsPayInCashPanelVisible = false;
        }

        /// <summary> Проводит продажу. </summary>
        private async void PaymentSale(EPaymentTypes paymentType)
        {
            // Validation runs first. The base class's payment command is used only if it is an
            // ICommand that can run for this payment type.
            if (await IsValidData() && base.PaymentSaleCommand is ICommand command && command.CanExecute(paymentType))
            {
                // The order table and item choice are locked before payment starts.
                // PreparePrintView or a not-busy event unlocks them.
                IsNomenclatureChoiceEnable = false;
                IsOrderTableEnable = false;

                command.Execute(paymentType);
            }
        }

        /// <summary> Включает/выключает отображаемую в этот момент на экране клавиатуру windows. </summary>
        private void ShowScreenKeyboard()
        {
            // A visible keyboard is hidden; otherwise it is shown.
            if (keyboardService.IsKeyboardVisible)
            {
                keyboardService.HideKeyboard();
                return;
            }
            keyboardService.ShowKeyboard();
        }

        /// <summary> Добавляет выбранную запись к текущему списку записей платежа. </summary>
        /// <param name="newItem">Запись номенклатуры.</param>
        private void AddItemToOrder(IAxisItem newItem)
        {
            // The single item is wrapped in a list for the base method, which adds lists of items
            // to the order.
            AddItemsToOrder(new List<IAxisItem> { newItem });
        }

        /// <summary> Осуществляет переход к началу списка товаров. </summary>
        private void GoToStartItemsList()
        {
            // Page 1 holds the first min(count, size) items: with 25 items at 10 per page, items
            // 0–9 are shown and lastItemIndex becomes 10.
            CurrentSectionIndex = 1;
            lastItemIndex = 0;
            PrepareItemsSection(Math.Min(Items.Count, ItemsCountPerSection));
        }

        /// <summary> Осуществляет переход к предыдущей странице списка товаров. </summary>
        private void GoToPreviousItemsSection()
        {
            CurrentSectionIndex--;
            // lastItemIndex points past the current page, so subtracting that page's own count and
            // one page size gives the start of the previous page. With 25 items at 10 per page,
            // page 3 holds items 20–24 and lastItemIndex is 25; 25 − 5 − 10 = 10, so items 10–19
            // are loaded. Math.Max keeps the start at 0 or above.
            lastItemIndex = Math.Max(0, lastItemIndex - ItemsSection.Count - ItemsCountPerSection);
            PrepareItemsSection(Math.Min(Items.Count, lastItemIndex + ItemsCountPerSection));
        }

        /// <summary> Осуществляет переход к следующей странице списка товаров. </summary>
        private void GoToNextItemsSection()
        {
            CurrentSectionIndex++;
            // The next page starts at lastItemIndex. From page 1 of 25 items at 10 per page, the
            // bound is min(25, 20) = 20, so items 10–19 are loaded.
            PrepareItemsSection(Math.Min(Items.Count, lastItemIndex + ItemsCountPerSection));
        }

        /// <summary> Осуществляет переход к концу списка товаров. </summary>
        private void GoToEndItemsList()
        {
            CurrentSectionIndex = SectionCounts;
            // The last page holds the remainder, or a full page when the count divides evenly.
            // With 25 items the remainder is 5 and the page starts at 20; with 20 items it is 0
            // and the page starts at 10. This needs a page size above zero.
            int remains = Items.Count % ItemsCountPerSection;
            lastItemIndex = Items.Count - (remains == 0 ? ItemsCountPerSection : remains);
            PrepareItemsSection(Items.Count);
        }

        /// <summary> Инициализирует список элементов текущей страницы. </summary>
        /// <param name="items">Список элементов базы данных.</param>
        private void InitItemsSection(IList<IAxisItem> items)
        {
            foreach (IAxisItem item in items)
            {
                // The loop stops once the page is full. Items whose Id is already on the page are
                // skipped, and lastItemIndex counts only the items actually added.
                if (ItemsSection.Count == ItemsCountPerSection)
                {
                    break;
                }
                if (ItemsSection.FirstOrDefault(i => i.Id == item.Id) == null)
                {
                    ItemsSection.Add(item);
                    lastItemIndex++;
                }
            }
            // The page count is recalculated from the full item count each time the page is filled
            // this way.
            UpdateSectionCounts();
        }

        /// <summary> Подготавливает текущую страницу элементов. </summary>
        /// <param name="lastLoopIndex">Индекс последней записи, добавленной на текущую страницу.</param>
        private void PrepareItemsSection(int lastLoopIndex)
        {
            // The page is rebuilt from lastItemIndex up to, but not including, lastLoopIndex, and
            // lastItemIndex ends equal to lastLoopIndex. If lastItemIndex is already at the bound,
            // the page stays empty.
            ItemsSection.Clear();
            while (lastItemIndex < lastLoopIndex)
            {
                ItemsSection.Add(Items[lastItemIndex]);
                lastItemIndex++;
            }
        }

        /// <summary> Обновляет количество страниц элементов номенклатуры. </summary>
        private void UpdateSectionCounts()
        {
            // With a page size of zero, the page count is left as it is.
            if (ItemsCountPerSection > 0)
            {
                // Rounding toward positive infinity turns any fraction up: 25 items at 10 per page
                // is 2.5, giving 3 pages; 21 items also give 3, and 20 give exactly 2.
                SectionCounts = (int)Math.Round((decimal)Items.Count / ItemsCountPerSection,
                                        MidpointRounding.ToPositiveInfinity);
            }
        }
    }
}
