/*
 * Drives the sale screen, where the base perform step only toggles the payment panel and the
 * actual payment starts from PaymentSaleCommand with a chosen payment type. That command builds a
 * payment object from the order and passes it along a chain that checks the sum, takes the
 * payment, prints transaction data and the receipt, then saves the order and stock and prepares
 * the print view. USN is read from the payment service at construction and on each view reset. A
 * payment object is mapped to the sale stock receipt print view.
 */
using ReactiveUI;
using System;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using Telbebex.CommonLibrary.Enums;
using BuildingBlocks.Commands;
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
using Infrastructure.Rules.Sale;
using Infrastructure.Commands.Sale;
using Infrastructure.Models.Payment;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Enums;
using AxisInfrastructure.ViewModels.PrintForms;

namespace AxisInfrastructure.ViewModels.Operations;

public class SaleViewModel<SG, ScT> : OperationViewModel<SG, ScT> where SG : Enum where ScT : class
{
	private readonly IPaymentService paymentService;

	private readonly IErrorProvider<DeviceErrorDescription> errorProvider;

	/// <summary>
	/// Nullable; set in InitPaymentStages and used as the head of the sale chain.
	/// </summary>
	private IStage? sumToPayIsEnough;

	private IStage? payment;

	private IStage printTransactionData;

	private IStage printReceipt;

	public SaleViewModel(IConfigurationService configuration, IPaymentService paymentService, IErrorProvider<DeviceErrorDescription> errorProvider, IDocumentService documentService, ISearchService searchService, IModelsService modelsService, IDialogBoxService dialogBoxService, ISettingsService settingsService, ILoggerService loggerService, IValidationService validationService, ITranslationService translationService, IEventsAggregator eventsAggregator, IPrintService printService, IScalesService<ScT> scalesService, SG initPrintViewSerializationServiceKey, ISerializationService<SG, ESerializationKeys> printViewSerializationService, ISerializationService<SG, ESerializationKeys> serializationService, ISerializationService<SG, ESerializationKeys> serializationItems, ISerializationService<SG, ESerializationKeys> serializationPartners, SG initSerializationServiceKey, SG initSerializationItemsKey, SG initSerializationPartnersKey, IOperationHeaderRepository operationHeaderRepository, IStoreRepository storeRepository, IPaymentTypesRepository paymentTypesRepository, IItemRepository itemRepository, IItemsCodesRepository itemsCodesRepository, IItemsGroupRepository itemsGroupsRepository, IVATsRepository vATsRepository, IPartnerRepository partnerRepository, IPartnersGroupRepository partnersGroupsRepository)
		: base((EOperTypes)2, configuration, documentService, searchService, modelsService, dialogBoxService, settingsService, loggerService, validationService, translationService, eventsAggregator, printService, scalesService, initPrintViewSerializationServiceKey, printViewSerializationService, serializationService, serializationItems, serializationPartners, initSerializationServiceKey, initSerializationItemsKey, initSerializationPartnersKey, operationHeaderRepository, storeRepository, paymentTypesRepository, itemRepository, itemsCodesRepository, itemsGroupsRepository, vATsRepository, partnerRepository, partnersGroupsRepository)
	{
		this.paymentService = paymentService;
		this.errorProvider = errorProvider;
		Title = translationService.LocalizeInterface("strSale");
		USN = paymentService.ReceiptNumber;
		// The command hands the chosen payment type to PaymentSale and is enabled by the base
		// IsPaymentSaleCommandAvailable stream.
		PaymentSaleCommand = ReactiveCommand.Create<EPaymentTypes>(PaymentSale, IsPaymentSaleCommandAvailable);
		InitPaymentStages();
	}

	/// <summary>
	/// Only flips panel visibility; payment itself runs from PaymentSaleCommand.
	/// </summary>
	protected override void PerformSpecificOperationStages()
	{
		IsPaymentPanelVisible = !IsPaymentPanelVisible;
	}

	protected override void InitPaymentStages()
	{
		// Four sale stages are built before the base ones, from services the constructor stored
		// before calling this.
		sumToPayIsEnough = new SumToPayIsEnough();
		payment = new PaymentOrder(paymentService, translationService, dialogBoxService, errorProvider);
		printTransactionData = new PrintTransactionData(paymentService, translationService, dialogBoxService, loggerService, errorProvider);
		printReceipt = new PrintReceipt(paymentService, translationService, dialogBoxService, loggerService, errorProvider);
		base.InitPaymentStages();
	}

	/// <summary>
	/// Accepts only an IPaymentObject; any other value, null included, throws ArgumentException.
	/// </summary>
	protected override IPrintViewModel InitPrintViewDataContext(object? saveOperationResult)
	{
		if (saveOperationResult is IPaymentObject paymentObject)
		{
			return new PrintSaleStockReceiptViewModel<SG>(documentService, settingsService, printService, printViewSerializationService, initPrintViewSerializationServiceKey, dialogBoxService, eventsAggregator, translationService, validationService, paymentObject);
		}
		throw new ArgumentException();
	}

	protected override void PrepareView()
	{
		// USN is refreshed and the panel hidden before the base reset runs.
		USN = paymentService.ReceiptNumber;
		IsPaymentPanelVisible = false;
		base.PrepareView();
	}

	/// <summary>
	/// async void behind a command, so every failure must be caught here: the outer catch logs and
	/// clears busy, and the outer finally always republishes data availability as true.
	/// </summary>
	private async void PaymentSale(EPaymentTypes paymentType)
	{
		try
		{
			IsPaymentPanelVisible = false;
			((SubjectBase<bool>)OperationDataIsAvailable).OnNext(false);
			eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: true));
			// Seven links in fixed order, rewired on every payment, with the sum check at the
			// head.
			sumToPayIsEnough.SetNext(payment).SetNext(printTransactionData).SetNext(printReceipt)
				.SetNext(saveOrder)
				.SetNext(saveStockData)
				.SetNext(preparePrintView);
			// The chain is invoked through this local copy of the head field.
			IStage? obj = sumToPayIsEnough;
			var payments = await Order.PreparePaymentData();
			var storage = await Order.PrepareStorageData();
			// A refused payment (sum too small, card declined, receipt aborted) stops the chain: the user is told why
			// and the screen is free again.
			Action<PaymentValidationErrorEventArgs> refused = e => _ = dialogBoxService.ShowOkDialogAsync(e.Message,
				translationService.LocalizeInterface("strAttention"), BuildingBlocks.Enums.EDialogBoxIcons.Warning);
			// Registered only around this Invoke and removed in the inner finally, so repeated
			// payments do not stack dialogs; the dialog task is discarded, so the callback never
			// waits for the user.
			eventsAggregator.AddCallBack(refused);
			try
			{
				// The payment type comes from the command argument and the amount from AmountToPay
				// parsed to decimal.
				if (await obj.Invoke(new PaymentObject(payments, storage, paymentType, AmountToPay.ParseToDecimal(), Order.Customer)) is -1)
				{
					// Only -1 or an exception clears busy here; other results leave it set.
					eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: false));
				}
			}
			finally
			{
				eventsAggregator.RemoveCallBack(refused);
			}
		}
		catch (Exception exception)
		{
			loggerService.RegisterError(this, exception, "PaymentSale");
			eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: false));
		}
		finally
		{
			((SubjectBase<bool>)OperationDataIsAvailable).OnNext(true);
		}
	}
}
