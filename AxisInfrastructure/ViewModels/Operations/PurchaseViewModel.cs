/*
 * Fixes the base operation type and the localized title, then runs one stage chain that turns the
 * current order into a payment object and passes it through order saving, stock saving and
 * print-view preparation. While the chain runs, OperationDataIsAvailable is held false and the
 * busy event is raised. InitPrintViewDataContext maps the resulting payment object to the delivery
 * stock receipt print view model.
 */
using System;
using System.Reactive.Subjects;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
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
using AvaloniaControls11.Controls.PrintForm.Models;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Extensions;
using Infrastructure.Models.Payment;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Enums;
using AxisInfrastructure.ViewModels.PrintForms;

namespace AxisInfrastructure.ViewModels.Operations;

public class PurchaseViewModel<SG, ScT> : OperationViewModel<SG, ScT> where SG : Enum where ScT : class
{
	public PurchaseViewModel(IConfigurationService configuration, IDocumentService documentService, ISearchService searchService, IModelsService modelsService, IDialogBoxService dialogBoxService, ISettingsService settingsService, ILoggerService loggerService, IValidationService validationService, ITranslationService translationService, IEventsAggregator eventsAggregator, IPrintService printService, IScalesService<ScT> scalesService, SG initPrintViewSerializationServiceKey, ISerializationService<SG, ESerializationKeys> printViewSerializationService, ISerializationService<SG, ESerializationKeys> serializationService, ISerializationService<SG, ESerializationKeys> serializationItems, ISerializationService<SG, ESerializationKeys> serializationPartners, SG initSerializationServiceKey, SG initSerializationItemsKey, SG initSerializationPartnersKey, IOperationHeaderRepository operationHeaderRepository, IStoreRepository storeRepository, IPaymentTypesRepository paymentTypesRepository, IItemRepository itemRepository, IItemsCodesRepository itemsCodesRepository, IItemsGroupRepository itemsGroupsRepository, IVATsRepository vATsRepository, IPartnerRepository partnerRepository, IPartnersGroupRepository partnersGroupsRepository)
		: base((EOperTypes)1, configuration, documentService, searchService, modelsService, dialogBoxService, settingsService, loggerService, validationService, translationService, eventsAggregator, printService, scalesService, initPrintViewSerializationServiceKey, printViewSerializationService, serializationService, serializationItems, serializationPartners, initSerializationServiceKey, initSerializationItemsKey, initSerializationPartnersKey, operationHeaderRepository, storeRepository, paymentTypesRepository, itemRepository, itemsCodesRepository, itemsGroupsRepository, vATsRepository, partnerRepository, partnersGroupsRepository)
	{
		Title = translationService.LocalizeInterface("strPurchase");
		// No override exists in this class, so this is the base version; the saveOrder,
		// saveStockData and preparePrintView stages linked below are base members.
		InitPaymentStages();
	}

	/// <summary>
	/// async void, so callers can neither await this nor see its exceptions; the try/catch here is
	/// the only place failures are logged and the busy state cleared.
	/// </summary>
	protected override async void PerformSpecificOperationStages()
	{
		// OperationDataIsAvailable is published false first and true again in the finally, so
		// every run ends with it true.
		try
		{
			((SubjectBase<bool>)OperationDataIsAvailable).OnNext(false);
			eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: true));
			// Links are set on every run before any await, so the chain always starts at saveOrder
			// in this fixed order.
			saveOrder.SetNext(saveStockData).SetNext(preparePrintView);
			var payments = await Order.PreparePaymentData();
			var storage = await Order.PrepareStorageData();
			IPaymentObject paymentObject = new PaymentObject(payments, storage, (EPaymentTypes)9, AmountToPay.ParseToDecimal(), Order.Customer);
			// A new FiscalExecutionResult is attached before the chain starts, so the object
			// reaches every stage with a fiscal result already set.
			paymentObject.SetFiscalResult((FiscalResultModel)new FiscalExecutionResult());
			// An aborted save stops the chain; the screen is free again.
			if (await saveOrder.Invoke(paymentObject) is -1)
			{
				// Only a -1 result or an exception clears the busy state in this method; any other
				// result leaves it as set above.
				eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: false));
			}
		}
		catch (Exception exception)
		{
			loggerService.RegisterError(this, exception, "PerformSpecificOperationStages");
			eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: false));
		}
		finally
		{
			((SubjectBase<bool>)OperationDataIsAvailable).OnNext(true);
		}
	}

	/// <summary>
	/// Accepts only an IPaymentObject; any other value, null included, throws ArgumentException.
	/// </summary>
	protected override IPrintViewModel InitPrintViewDataContext(object? saveOperationResult)
	{
		if (saveOperationResult is IPaymentObject paymentObject)
		{
			return new PrintDeliveryStockReceiptViewModel<SG>(documentService, settingsService, printService, printViewSerializationService, initPrintViewSerializationServiceKey, dialogBoxService, eventsAggregator, translationService, validationService, paymentObject);
		}
		throw new ArgumentException();
	}
}
