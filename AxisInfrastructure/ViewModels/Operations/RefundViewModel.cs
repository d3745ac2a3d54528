/*
 * Collects the identifying data of a past fiscal sale (memory number, device serial, operator,
 * sale number, receipt number and date) plus a refund reason. Each change recomputes whether the
 * start command may run and rebuilds USN from serial, operator and sale number. Starting looks up
 * the stored sale through the operation header repository, copies its customer and lines into the
 * order and hides the parameter panel. Performing the operation sends a RefundObject through a
 * chain that prints the refund receipt before the base order, stock and print-view stages. A
 * refund object is finally mapped to the refund protocol print view.
 */
using ReactiveUI;
using System;
using System.Reactive.Subjects;
using System.ComponentModel;
using System.Collections.Generic;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.DeviceService.Helpers;
using BuildingBlocks.Enums;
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
using BuildingBlocks.Commands;
using AvaloniaControls11.Controls.PrintForm.Models;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Commands.Refund;
using Infrastructure.Models.BaseModels;
using ItemModel = AxisInfrastructure.Models.ItemModel;
using PartnerModel = AxisInfrastructure.Models.PartnerModel;
using Infrastructure.Enums.AxisUno;
using Infrastructure.Models.Payment;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Enums;
using AxisInfrastructure.ViewModels.PrintForms;

namespace AxisInfrastructure.ViewModels.Operations;

public class RefundViewModel<SG, ScT> : OperationViewModel<SG, ScT> where SG : Enum where ScT : class
{
	private readonly IPaymentService paymentService;

	private readonly IErrorProvider<DeviceErrorDescription> errorProvider;

	/// <summary>
	/// Head of the refund chain; created in InitPaymentStages and relinked to the base stages on
	/// every run.
	/// </summary>
	private IStage prinfRefundReceipt;

	private string fiscalMemoryNumber;

	private string fiscalSerialNumber;

	private string operatorNumber;

	private ulong saleNumber;

	/// <summary>
	/// Raw text behind SaleNumber; its setter keeps the two in step.
	/// </summary>
	private string saleNumberString;

	private string receiptNumber;

	private DateTime receiptDate;

	private IReadOnlyList<IKeyValue> refundReasons;

	private IKeyValue selectedRefundReason;

	private bool isRefundParametersVisible;

	/// <summary>
	/// Starts false, so the start command stays disabled until the property handler finds every
	/// refund field acceptable.
	/// </summary>
	public BehaviorSubject<bool> IsStartRefundOperationCommandAvailable { get; private set; } = new BehaviorSubject<bool>(value: false);


	public string FiscalMemoryNumber
	{
		get
		{
			return fiscalMemoryNumber;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref fiscalMemoryNumber, value, "FiscalMemoryNumber");
		}
	}

	public string FiscalSerialNumber
	{
		get
		{
			return fiscalSerialNumber;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref fiscalSerialNumber, value, "FiscalSerialNumber");
		}
	}

	public string OperatorNumber
	{
		get
		{
			return operatorNumber;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref operatorNumber, value, "OperatorNumber");
		}
	}

	public ulong SaleNumber
	{
		get
		{
			return saleNumber;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref saleNumber, value, "SaleNumber");
		}
	}

	public string SaleNumberString
	{
		get
		{
			return saleNumberString;
		}
		set
		{
			// Null, empty, non-numeric, negative or larger-than-ulong text gives 0, e.g. "1250"
			// gives 1250 but "-3" or "abc" gives 0. SaleNumber is set before the text field, so
			// the validation on SaleNumberString, which tests SaleNumber == 0, already sees the
			// new number.
			if (!string.IsNullOrEmpty(value) && ulong.TryParse(value, out var result))
			{
				SaleNumber = result;
			}
			else
			{
				SaleNumber = 0uL;
			}
			this.RaiseAndSetIfChanged(ref saleNumberString, value, "SaleNumberString");
		}
	}

	public string ReceiptNumber
	{
		get
		{
			return receiptNumber;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref receiptNumber, value, "ReceiptNumber");
		}
	}

	public DateTime ReceiptDate
	{
		get
		{
			return receiptDate;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref receiptDate, value, "ReceiptDate");
		}
	}

	/// <summary>
	/// Built once in the constructor and has no setter, so it never raises a change.
	/// </summary>
	public IReadOnlyList<IKeyValue> RefundReasons => refundReasons;

	public IKeyValue SelectedRefundReason
	{
		get
		{
			return selectedRefundReason;
		}
		set
		{
			this.RaiseAndSetIfChanged(ref selectedRefundReason, value, "SelectedRefundReason");
		}
	}

	public bool IsRefundParametersVisible
	{
		get
		{
			return isRefundParametersVisible;
		}
		private set
		{
			this.RaiseAndSetIfChanged(ref isRefundParametersVisible, value, "IsRefundParametersVisible");
		}
	}

	public IReactiveCommand StartRefundOperationCommand { get; }

	public RefundViewModel(IConfigurationService configuration, IPaymentService paymentService, IErrorProvider<DeviceErrorDescription> errorProvider, IDocumentService documentService, ISearchService searchService, IModelsService modelsService, IDialogBoxService dialogBoxService, ISettingsService settingsService, ILoggerService loggerService, IValidationService validationService, ITranslationService translationService, IEventsAggregator eventsAggregator, IPrintService printService, IScalesService<ScT> scalesService, SG initPrintViewSerializationServiceKey, ISerializationService<SG, ESerializationKeys> printViewSerializationService, ISerializationService<SG, ESerializationKeys> serializationService, ISerializationService<SG, ESerializationKeys> serializationItems, ISerializationService<SG, ESerializationKeys> serializationPartners, SG initSerializationServiceKey, SG initSerializationItemsKey, SG initSerializationPartnersKey, IOperationHeaderRepository operationHeaderRepository, IStoreRepository storeRepository, IPaymentTypesRepository paymentTypesRepository, IItemRepository itemRepository, IItemsCodesRepository itemsCodesRepository, IItemsGroupRepository itemsGroupsRepository, IVATsRepository vATsRepository, IPartnerRepository partnerRepository, IPartnersGroupRepository partnersGroupsRepository)
		: base((EOperTypes)34, configuration, documentService, searchService, modelsService, dialogBoxService, settingsService, loggerService, validationService, translationService, eventsAggregator, printService, scalesService, initPrintViewSerializationServiceKey, printViewSerializationService, serializationService, serializationItems, serializationPartners, initSerializationServiceKey, initSerializationItemsKey, initSerializationPartnersKey, operationHeaderRepository, storeRepository, paymentTypesRepository, itemRepository, itemsCodesRepository, itemsGroupsRepository, vATsRepository, partnerRepository, partnersGroupsRepository)
	{
		this.paymentService = paymentService;
		this.errorProvider = errorProvider;
		Title = translationService.LocalizeInterface("strRefund");
		// Backing fields are set directly, not through the setters, so no change notice fires
		// before the handler is attached below; operatorNumber and saleNumberString stay null,
		// which the IsNullOrEmpty checks accept.
		fiscalMemoryNumber = string.Empty;
		fiscalSerialNumber = string.Empty;
		receiptNumber = string.Empty;
		List<IKeyValue> list = new List<IKeyValue>();
		// One entry per ERefundReasons value in Enum.GetValues order, keyed by its description
		// attribute and holding the enum value that PerformSpecificOperationStages later casts
		// back from SelectedRefundReason.Value.
		Array values = Enum.GetValues(typeof(ERefundReasons));
		Array array = values;
		for (int i = 0; i < array.Length; i++)
		{
			ERefundReasons reason = (ERefundReasons)array.GetValue(i);
			list.Add(new KeyValueModel(Telbebex.CommonLibrary.Helpers.Extensions.GetAttributeDescription(reason), reason));
		}
		refundReasons = list;
		isRefundParametersVisible = true;
		// The command can execute only while the subject's latest value is true.
		StartRefundOperationCommand = ReactiveCommand.Create((Action)StartRefundOperation, IsStartRefundOperationCommandAvailable);
		InitPaymentStages();
		// Attached after all field setup; CloseView detaches it.
		PropertyChanged += RefundViewModel_PropertyChanged;
		// Each rule negates a validation service check, so it is true for a bad value, and is
		// paired with the message key shown for that property.
		this.RegisterValidationData<RefundViewModel<SG, ScT>, string>(this, "FiscalMemoryNumber", () => !validationService.IsValidFiscalMemoryNumber(FiscalMemoryNumber), "msgInvalidFiscalMemoryNumber");
		this.RegisterValidationData<RefundViewModel<SG, ScT>, string>(this, "FiscalSerialNumber", () => !validationService.IsValidFiscalDeviceSerialNumber(FiscalSerialNumber), "msgInvalidFiscalDeviceSerialNumber");
		this.RegisterValidationData<RefundViewModel<SG, ScT>, string>(this, "ReceiptNumber", () => !validationService.IsValidFiscalReceipt(ReceiptNumber), "msgInvalidFiscalReceiptNumber");
		// Bound to the text property but judged on the parsed number, so text that fails to parse
		// or parses to 0 is reported.
		this.RegisterValidationData<RefundViewModel<SG, ScT>, string>(this, "SaleNumberString", () => SaleNumber == 0, "msgInvalidSaleNumber");
	}

	/// <summary>
	/// Detaching first stops the handler from updating command state and USN once the view is
	/// closed.
	/// </summary>
	protected override void CloseView()
	{
		PropertyChanged -= RefundViewModel_PropertyChanged;
		base.CloseView();
	}

	protected override void InitPaymentStages()
	{
		// The constructor stores paymentService and errorProvider before calling this, so the
		// stage receives them; the base stages are built after it.
		prinfRefundReceipt = new PrinfRefundReceipt(paymentService, translationService, dialogBoxService, loggerService, errorProvider);
		base.InitPaymentStages();
	}

	protected override async void PerformSpecificOperationStages()
	{
		try
		{
			((SubjectBase<bool>)OperationDataIsAvailable).OnNext(false);
			eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(isBusy: true));
			// Receipt printing heads the chain, so order and stock data are saved only after it
			// passes; the links are reset on each run.
			prinfRefundReceipt.SetNext(saveOrder).SetNext(saveStockData).SetNext(preparePrintView);
			var payments = await Order.PreparePaymentData();
			var storage = await Order.PrepareStorageData();
			// An empty ReceiptNumber becomes 0, while non-numeric text makes ulong.Parse throw;
			// that, like a null SelectedRefundReason, ends in the catch, which logs the error and
			// clears the busy state.
			var paymentObject = new RefundObject(payments, storage, Order.Customer, FiscalMemoryNumber, FiscalSerialNumber, OperatorNumber, SaleNumber, USN, string.IsNullOrEmpty(ReceiptNumber) ? 0 : ulong.Parse(ReceiptNumber), ReceiptDate, (ERefundReasons)SelectedRefundReason.Value);
			// An aborted refund receipt stops the chain; the screen is free again.
			if (await prinfRefundReceipt.Invoke(paymentObject) is -1)
			{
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
	/// Accepts only an IRefundObject; any other value, null included, throws ArgumentException.
	/// </summary>
	protected override IPrintViewModel InitPrintViewDataContext(object? saveOperationResult)
	{
		if (saveOperationResult is IRefundObject refundObject)
		{
			return new PrintRefundProtocolViewModel<SG>(documentService, settingsService, printService, printViewSerializationService, initPrintViewSerializationServiceKey, dialogBoxService, eventsAggregator, translationService, validationService, refundObject);
		}
		throw new ArgumentException();
	}

	protected override void PrepareView()
	{
		// Resets after the base reset go through the setters, so the handler recomputes command
		// availability and USN; with OperatorNumber empty the command ends up disabled.
		// SaleNumberString, ReceiptDate and SelectedRefundReason keep their values.
		base.PrepareView();
		FiscalMemoryNumber = string.Empty;
		FiscalSerialNumber = string.Empty;
		OperatorNumber = string.Empty;
		SaleNumber = 0uL;
		ReceiptNumber = string.Empty;
		IsRefundParametersVisible = true;
	}

	/// <summary>
	/// Copies the stored sale into the order, then hides the parameter panel and raises the element
	/// state.
	/// </summary>
	private async void StartRefundOperation()
	{
		// long.Parse throws on non-numeric text; because the method is async void, that exception
		// is caught and logged here instead of reaching the command.
		long receiptNumberValue;
		try
		{
			receiptNumberValue = long.Parse(ReceiptNumber);
		}
		catch (Exception exception)
		{
			loggerService.RegisterError(this, exception, "StartRefundOperation");
			return;
		}
		// USN is the value the property handler last built from serial, operator and sale number.
		IBaseOperationHeader baseOperationHeader = await operationHeaderRepository.GetRefundData(USN, receiptNumberValue, ReceiptDate);
		// When no header is found nothing is copied, but the panel is still hidden and the element
		// state still raised below.
		if (baseOperationHeader != null)
		{
			// A sale without a customer stores none; the refund then has none either.
			if (baseOperationHeader.Partner != null)
			{
				Order.UpdateCustomer(new PartnerModel(baseOperationHeader.Partner));
			}
			// Qty and price are set on Order.SelectedItem right after UpdateLastOrderItem, so that
			// call is expected to leave the new item selected; AddDefaultItem runs before the next
			// detail.
			foreach (IBaseOperationDetails detail in baseOperationHeader.Details)
			{
				Order.UpdateLastOrderItem(new ItemModel(detail.Item, nomenclatureHelper, configuration));
				Order.SelectedItem.Qty = detail.Qty;
				Order.SelectedItem.UpdatePrice(detail.Price);
				Order.AddDefaultItem();
			}
		}
		IsRefundParametersVisible = false;
		// The customer may come from the stored sale above or already be on the order; no customer
		// raises the Operation element state, any customer raises Default.
		if (Order.Customer == null)
		{
			eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.Operation));
		}
		else
		{
			eventsAggregator.InvokeCallBacks(new OperationElementsStateChangedEventArgs(EOperationElementStates.Default));
		}
	}

	private void RefundViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		string propertyName = e.PropertyName;
		// SaleNumberString is not listed, but its setter raises SaleNumber whenever the parsed
		// number changes.
		if (propertyName == "FiscalMemoryNumber" || propertyName == "FiscalSerialNumber" || propertyName == "OperatorNumber" || propertyName == "SaleNumber" || propertyName == "ReceiptNumber" || propertyName == "ReceiptDate" || propertyName == "SelectedRefundReason")
		{
			// True only when the memory, serial, operator and receipt numbers are non-empty,
			// SaleNumber > 0, the date is not in the future and a reason is chosen; the default
			// DateTime passes the date test.
			IsStartRefundOperationCommandAvailable.OnNext(!string.IsNullOrEmpty(FiscalMemoryNumber) && !string.IsNullOrEmpty(FiscalSerialNumber) && !string.IsNullOrEmpty(OperatorNumber) && SaleNumber > 0 && !string.IsNullOrEmpty(ReceiptNumber) && ReceiptDate <= DateTime.Now && SelectedRefundReason != null);
			// Rebuilt on every listed change, even while the command stays disabled.
			USN = DeviceHelper.GetFullReceiptNumber(FiscalSerialNumber, OperatorNumber, SaleNumber);
		}
	}
}
