/*
 * Runs a stock audit as an operation view model. When the operation stages run, print data is
 * gathered for the order lines, and the save-order, save-stock-data and print-view handlers are
 * linked into one chain. A payment object of the inventory type is then built and passed to that
 * chain. The print view context is an inventory protocol built from the payment object and the
 * collected print items. The printItems list is shared state between the two overrides: it is
 * refilled in PerformSpecificOperationStages and read when InitPrintViewDataContext builds the
 * protocol.
 */
using AxisDomain.Enums;
using AxisInfrastructure.Enums;
using Infrastructure.Extensions;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Services;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels.PrintForms;
using AxisInfrastructure.ViewModels.Workplaces;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Models.Payment;
using Telbebex.DeviceService.Helpers;
using AvaloniaControls11.Controls.PrintForm.Models;

namespace AxisInfrastructure.ViewModels.Operations;
public class StockTakingViewModel<SG, ScT> :
    OperationViewModel<SG, ScT>
    where SG : Enum
    where ScT : class
{
    /// <summary>
    /// Holds one print entry per qualifying order line for the inventory protocol; it is created
    /// once and cleared at the start of each run.
    /// </summary>
    private readonly IList<IAxisPrintItem> printItems;

    /// <summary>
    /// Конструктор <see cref="StockTakingViewModel{SG, ScT}"/>
    /// </summary>
    /// <param name="configuration"><inheritdoc/></param>
    /// <param name="documentService"><inheritdoc/></param>
    /// <param name="searchService"><inheritdoc/></param>
    /// <param name="modelsService"><inheritdoc/></param>
    /// <param name="dialogBoxService"><inheritdoc/></param>
    /// <param name="settingsService"><inheritdoc/></param>
    /// <param name="loggerService"><inheritdoc/></param>
    /// <param name="validationService"><inheritdoc/></param>
    /// <param name="translationService"><inheritdoc/></param>
    /// <param name="eventsAggregator"><inheritdoc/></param>
    /// <param name="printService"><inheritdoc/></param>
    /// <param name="scalesService"><inheritdoc/></param>
    /// <param name="initPrintViewSerializationServiceKey"><inheritdoc/></param>
    /// <param name="printViewSerializationService"><inheritdoc/></param>
    /// <param name="serializationService"><inheritdoc/></param>
    /// <param name="serializationItems"><inheritdoc/></param>
    /// <param name="serializationPartners"><inheritdoc/></param>
    /// <param name="initSerializationServiceKey"><inheritdoc/></param>
    /// <param name="initSerializationItemsKey"><inheritdoc/></param>
    /// <param name="initSerializationPartnersKey"><inheritdoc/></param>
    /// <param name="operationHeaderRepository"><inheritdoc/></param>
    /// <param name="storeRepository"><inheritdoc/></param>
    /// <param name="paymentTypesRepository"><inheritdoc/></param>
    /// <param name="itemRepository"><inheritdoc/></param>
    /// <param name="itemsCodesRepository"><inheritdoc/></param>
    /// <param name="itemsGroupsRepository"><inheritdoc/></param>
    /// <param name="vATsRepository"><inheritdoc/></param>
    /// <param name="partnerRepository"><inheritdoc/></param>
    /// <param name="partnersGroupsRepository"><inheritdoc/></param>
    public StockTakingViewModel(
        IConfigurationService configuration,
        IDocumentService documentService,
        ISearchService searchService,
        IModelsService modelsService,
        IDialogBoxService dialogBoxService,
        ISettingsService settingsService,
        ILoggerService loggerService,
        IValidationService validationService,
        ITranslationService translationService,
        IEventsAggregator eventsAggregator,
        IPrintService printService,
        IScalesService<ScT> scalesService,
        SG initPrintViewSerializationServiceKey,
        ISerializationService<SG, ESerializationKeys> printViewSerializationService,
        ISerializationService<SG, ESerializationKeys> serializationService,
        ISerializationService<SG, ESerializationKeys> serializationItems,
        ISerializationService<SG, ESerializationKeys> serializationPartners,
        SG initSerializationServiceKey,
        SG initSerializationItemsKey,
        SG initSerializationPartnersKey,
        IOperationHeaderRepository operationHeaderRepository,
        IStoreRepository storeRepository,
        IPaymentTypesRepository paymentTypesRepository,
        IItemRepository itemRepository,
        IItemsCodesRepository itemsCodesRepository,
        IItemsGroupRepository itemsGroupsRepository,
        IVATsRepository vATsRepository,
        IPartnerRepository partnerRepository,
        IPartnersGroupRepository partnersGroupsRepository)
        : base(EOperTypes.StockAudit, configuration, documentService, searchService, modelsService, dialogBoxService,
            settingsService, loggerService, validationService, translationService, eventsAggregator, printService, scalesService,
            initPrintViewSerializationServiceKey, printViewSerializationService, serializationService, serializationItems,
            serializationPartners, initSerializationServiceKey, initSerializationItemsKey, initSerializationPartnersKey,
            operationHeaderRepository, storeRepository, paymentTypesRepository, itemRepository, itemsCodesRepository,
            itemsGroupsRepository, vATsRepository, partnerRepository, partnersGroupsRepository)
    {
        // Unlike the note view models, the title here is localized through the translation service
        // before assignment.
        Title = translationService.LocalizeInterface("strStockAudit");
        printItems = new List<IAxisPrintItem>();
        // The base receives EOperTypes.StockAudit above. The payment stages are initialized once,
        // in the constructor, after printItems exists.
        InitPaymentStages();
    }

    /// <summary>
    /// Выполняет операцию в режиме инвентаризации и выводит форму печати не закрывая заказ
    /// </summary>
    protected override async void PerformSpecificOperationStages()
    {
        // Because the method is async void, a caller cannot observe its exceptions, so any failure
        // is logged and the busy state is reset in the catch block.
        try
        {
            // Operation data is marked unavailable for the whole run; the finally block restores
            // it whether the run succeeds, aborts or throws.
            OperationDataIsAvailable.OnNext(false);
            eventsAggregator.InvokeCallBacks<IsBusyStateChangedEventArgs>(new IsBusyStateChangedEventArgs(true));
            // The list is cleared first so that lines from an earlier audit do not appear in this
            // protocol.
            printItems.Clear();
            foreach (var item in Order.Items)
            {
                // Only lines with a positive Id get print data; a line with Id 0 or below is left
                // out of the protocol but stays in the order.
                if (item.Id > 0)
                    printItems.Add(await item.GetPrintViewData());
            }

            // The stages are linked on every run so that invoking saveOrder continues to
            // saveStockData and then preparePrintView, in that order.
            saveOrder.SetNext(saveStockData).SetNext(preparePrintView);

            // Payment and storage data are prepared from the current order one after the other
            // before the payment object is built.
            var paymentData = await Order.PreparePaymentData();
            var storageData = await Order.PrepareStorageData();
            // AmountToPay is parsed to decimal for the object, and the order's customer is
            // attached.
            IPaymentObject paymentObject = new PaymentObject(paymentData, storageData, EPaymentTypes.Invetory, AmountToPay.ParseToDecimal(), Order.Customer);
            // A newly created FiscalExecutionResult, cast to FiscalResultModel, is set as the
            // fiscal result; this method performs no fiscal step itself.
            paymentObject.SetFiscalResult((FiscalResultModel)new FiscalExecutionResult());

            // An aborted save stops the chain; the screen is free again.
            if (await saveOrder.Invoke(paymentObject) is -1)
            {
                // This method clears the busy state only for the -1 result; on any other result it
                // leaves the busy flag set above as it is.
                eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
            }
        }
        catch (Exception exception)
        {
            // The error is logged under this method's name, and the busy state is then cleared so
            // the screen does not stay blocked.
            loggerService.RegisterError(this, exception, nameof(PerformSpecificOperationStages));
            eventsAggregator.InvokeCallBacks<IsBusyStateChangedEventArgs>(new IsBusyStateChangedEventArgs(false));
        }
        finally
        {
            OperationDataIsAvailable.OnNext(true);
        }
    }

    /// <summary>
    /// The save result must be an IPaymentObject; it supplies the data for the protocol together
    /// with the printItems gathered during the run.
    /// </summary>
    protected override IPrintViewModel? InitPrintViewDataContext(object saveOperationResult)
    {
        var paymentObject = saveOperationResult as IPaymentObject;
        if (paymentObject is not null)
        {
            var viewModel = new PrintInventoryProtocolViewModel<SG>(
                documentService,
                settingsService,
                printService,
                printViewSerializationService,
                initPrintViewSerializationServiceKey,
                dialogBoxService,
                eventsAggregator,
                translationService, validationService,
                paymentObject,
                printItems);

            return viewModel;
        }

        // Any other result, null included, raises an ArgumentException with no message, so no
        // print view is returned for it.
        throw new ArgumentException();
    }
}
