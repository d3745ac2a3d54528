/*
 * Maps between the application's own enums and the enums of the device, printing, dialog and
 * platform libraries, and turns some enum values into localized display text. Each mapping is a
 * standalone extension method, mostly named Convert and told apart by receiver type, and none of
 * them share state. Values with no counterpart are handled differently from method to method: some
 * fall back to a default, some return an empty string and others throw, so a caller must know
 * which kind it is using. LocalizePaymentType builds on GetDictionaryKey, and the Task overload of
 * Convert wraps the synchronous button-result mapping.
 */
using OperatingSystemType = Infrastructure.Enums.EOperatingSystemTypes;
using AvaloniaControls11.Controls.PrintForm.Enums;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Translation;
using Common.Enums;
using PrinterService.Enums;
using System;
using PaperKind = Infrastructure.Enums.EPaperKinds;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using SupportedCountriesEnum = Common.Enums.SupportedCountriesEnum;
using SupportedLanguagesEnum = Common.Enums.SupportedLanguagesEnum;
using EDocumentVersionsPrinting = BuildingBlocks.Enums.EDocumentVersionsPrinting;
using EDialogBoxResults = BuildingBlocks.Enums.EDialogBoxResults;
using EDialogBoxIcons = BuildingBlocks.Enums.EDialogBoxIcons;
using EButtonIcons = AvaloniaControls11.Controls.MessageBox.Enums.EButtonIcons;
using EButtonResults = AvaloniaControls11.Controls.MessageBox.Enums.EButtonResults;
using System.Threading.Tasks;

namespace Infrastructure.Extensions
{
	/// <summary>
	/// Enums extension methods
	/// </summary>
	public static class EnumsExtensions
	{
		/// <summary>
		/// Get supported language enum
		/// </summary>
		/// <param name="language"></param>
		/// <returns></returns>
		public static SupportedLanguagesEnum Convert(this ELanguages language)
		{
			// Matching is by member name, not by numeric value: an ELanguages member whose name
			// also exists in SupportedLanguagesEnum maps across, and any other language falls back
			// to Bulgarian instead of throwing.
			return Enum.IsDefined(typeof(SupportedLanguagesEnum), language.ToString())
				? (SupportedLanguagesEnum)Enum.Parse(typeof(SupportedLanguagesEnum), language.ToString())
				: SupportedLanguagesEnum.Bulgarian;
		}

		/// <summary>
		/// Get supported country enum
		/// </summary>
		/// <param name="country"></param>
		/// <returns></returns>
		public static SupportedCountriesEnum Convert(this ECountries country)
		{
			// Switches on the wrapped EnumValue; any country without a case throws, so USA, which
			// has a currency in GetCurrency, fails here.
			switch (country.EnumValue)
			{
				case CountryEnums.Bulgaria:
					return SupportedCountriesEnum.Bulgaria;
				case CountryEnums.SouthAfrica:
					return SupportedCountriesEnum.RSA;
				case CountryEnums.Russia:
					return SupportedCountriesEnum.Russia;
				case CountryEnums.Eu:
					return SupportedCountriesEnum.EU;
				case CountryEnums.Ukraine:
					return SupportedCountriesEnum.Ukraine;
				case CountryEnums.Kyrgyzstan:
					return SupportedCountriesEnum.Kyrgyzstan;
				case CountryEnums.Romania:
					return SupportedCountriesEnum.Romania;
				case CountryEnums.Kazakhstan:
					return SupportedCountriesEnum.Kazakhstan;
				default:
					throw new Exception($"{country} is not supported by Fisco dll!");
			}
		}

		/// <summary>
		/// Returns the currency for a country, keyed on the same wrapped EnumValue; countries
		/// without a case throw, with the English name in the message, so South Africa, which
		/// Convert maps, fails here.
		/// </summary>
		public static ECurrencies GetCurrency(this ECountries country)
        {
            switch (country.EnumValue)
            {
				case CountryEnums.Bulgaria:
					return ECurrencies.BGN;
				case CountryEnums.USA:
					return ECurrencies.USD;
				case CountryEnums.Russia:
					return ECurrencies.RUB;
				case CountryEnums.Ukraine:
					return ECurrencies.UAH;
				case CountryEnums.Kyrgyzstan:
					return ECurrencies.KGS;
				case CountryEnums.Eu:
					return ECurrencies.EUR;
				case CountryEnums.Romania:
					return ECurrencies.RON;
				case CountryEnums.Kazakhstan:
					return ECurrencies.KZT;
				default:
                    throw new Exception($"The currency for the \"{country.EnglishName}\" is absent");
            }
        }

		/// <summary>
		/// Get the paper kind corresponding to the passed page format
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public static PaperKind Convert(this ESupportedPageFormats format)
		{
			// Unknown page formats fall back to A4 instead of throwing, so an unmapped format is
			// printed on A4 without notice.
			switch (format)
			{
				case ESupportedPageFormats.A3:
					return PaperKind.A3;
				case ESupportedPageFormats.A4:
					return PaperKind.A4;
				case ESupportedPageFormats.A5:
					return PaperKind.A5;
				case ESupportedPageFormats.B5:
					return PaperKind.B5;
				case ESupportedPageFormats.Letter:
					return PaperKind.Letter;
				case ESupportedPageFormats.Legal:
					return PaperKind.Legal;
				default:
					return PaperKind.A4;
			}
		}

		/// <summary>
		/// A payment type with no dictionary key, for which GetDictionaryKey returns an empty
		/// string, is shown by its enum name; every other type is looked up in the document
		/// dictionary.
		/// </summary>
		public static string LocalizePaymentType(this EPaymentTypes paymentType, ITranslationService translationService)
		{
			string docKey = GetDictionaryKey(paymentType);

			return string.IsNullOrEmpty(docKey) == true ? paymentType.ToString()
				: translationService.LocalizeDocument(docKey);
		}

		/// <summary>
		/// Get dictionary key
		/// </summary>
		/// <param name="paymentType"></param>
		/// <returns></returns>
		public static string GetDictionaryKey(this EPaymentTypes paymentType)
		{
			// Coupon, Voucher, Certificate and PayOut share one generic key, Cheque uses the
			// voucher key, and any other type yields an empty string, which LocalizePaymentType
			// treats as having no translation.
			switch (paymentType)
			{
				case EPaymentTypes.Cash:
					return "strInCash";
				case EPaymentTypes.Card:
					return "strByCard";
				case EPaymentTypes.Bank:
					return "strByAccount";
				case EPaymentTypes.Cheque:
					return "strByVoucher";
				case EPaymentTypes.Points:
					return "strWithPoints";
				case EPaymentTypes.Coupon:
				case EPaymentTypes.Voucher:
				case EPaymentTypes.Certificate:
				case EPaymentTypes.PayOut:
					return "strOtherPaymentMethod";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Get device payment type
		/// </summary>
		/// <param name="paymentType"></param>
		/// <returns></returns>
		public static PaymentEnum Convert(this EPaymentTypes paymentType)
		{
			// This mapping and the reverse Convert below are not symmetric: the four other-method
			// types all become PaymentEnum.Other, which maps back only to Coupon, so a Voucher
			// round-trips as Coupon. Unlisted types throw NotSupportedException.
			switch (paymentType)
			{
				case EPaymentTypes.Cash:
					return PaymentEnum.PaymentCash;
				case EPaymentTypes.Bank:
					return PaymentEnum.PaymentByBankCheck;
				case EPaymentTypes.Card:
					return PaymentEnum.PaymentByCreditCard;
				case EPaymentTypes.Cheque:
					// Cheque maps to the debit/credit card code, and that code maps back to
					// Cheque, so Cheque round-trips unchanged.
					return PaymentEnum.PaymentByDebitCreditCard;
				case EPaymentTypes.Points:
					return PaymentEnum.PaymentByPoint;
				case EPaymentTypes.Coupon:
				case EPaymentTypes.Voucher:
				case EPaymentTypes.Certificate:
				case EPaymentTypes.PayOut:
					return PaymentEnum.Other;
				default:
					throw new NotSupportedException($"Payment type {paymentType.ToString()} is not supported!");
			}
		}

		/// <summary>
		/// Get EPaymentTypes
		/// </summary>
		/// <param name="paymentType"></param>
		/// <returns></returns>
		public static EPaymentTypes Convert(this PaymentEnum paymentType)
		{
			// Several device codes fold into one local type: the two card codes give Card, and
			// bank check, check and account all give Bank.
			switch (paymentType)
			{
				case PaymentEnum.PaymentByCard:
				case PaymentEnum.PaymentByCreditCard:
					return EPaymentTypes.Card;
				case PaymentEnum.PaymentCash:
					return EPaymentTypes.Cash;
				case PaymentEnum.PaymentByBankCheck:
				case PaymentEnum.PaymentCheck:
				case PaymentEnum.PaymentAccount:
					return EPaymentTypes.Bank;
				case PaymentEnum.PaymentByDebitCreditCard:
					return EPaymentTypes.Cheque;
				case PaymentEnum.PaymentByPoint:
					return EPaymentTypes.Points;
				// Other always comes back as Coupon, because the device code does not record which
				// of the four other-method types was used.
				case PaymentEnum.Other:
					return EPaymentTypes.Coupon;
				default:
					throw new NotSupportedException($"Payment type {paymentType.ToString()} is not supported!");
			}
		}

		/// <summary>
		/// Get Message Box button icon
		/// </summary>
		/// <param name="dialogBoxIcon"></param>
		/// <returns></returns>
		public static EButtonIcons Convert(this EDialogBoxIcons dialogBoxIcon)
		{
			// None and any unlisted icon both give Nothing, so this mapping never throws.
			switch (dialogBoxIcon)
			{
				case EDialogBoxIcons.OK:
					return EButtonIcons.OK;
				case EDialogBoxIcons.Yes:
					return EButtonIcons.Yes;
				case EDialogBoxIcons.No:
					return EButtonIcons.No;
				case EDialogBoxIcons.Cancel:
					return EButtonIcons.Cancel;
				// NoNo has no button icon of the same name and is shown as GoBack.
				case EDialogBoxIcons.NoNo:
					return EButtonIcons.GoBack;
				case EDialogBoxIcons.None:
				default:
					return EButtonIcons.Nothing;
			}
		}
		/// <summary>
		/// Convert EButtonResults from MessageBox to EDialogBoxResults
		/// </summary>
		/// <param name="buttonResult"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public static EDialogBoxResults Convert(this EButtonResults buttonResult)
		{
			// Maps message box results to dialog results name for name; a result added to
			// EButtonResults without a case here throws InvalidCastException.
			switch (buttonResult)
			{
				case EButtonResults.Ok:
					return EDialogBoxResults.Ok;
				case EButtonResults.Yes:
					return EDialogBoxResults.Yes;
				case EButtonResults.No:
					return EDialogBoxResults.No;
				case EButtonResults.Cancel:
					return EDialogBoxResults.Cancel;
				case EButtonResults.Continue:
					return EDialogBoxResults.Continue;
				case EButtonResults.GoBack:
					return EDialogBoxResults.GoBack;
				case EButtonResults.None:
					return EDialogBoxResults.None;
				case EButtonResults.Error:
					return EDialogBoxResults.Error;
				case EButtonResults.Abort:
					return EDialogBoxResults.Abort;
				case EButtonResults.Retry:
					return EDialogBoxResults.Retry;
				case EButtonResults.Ignore:
					return EDialogBoxResults.Ignore;
				default:
					throw new InvalidCastException("Unsupported EButtonResults!");
			}
		}

		/// <summary>
		/// Convert asynchronously EButtonResults from MessageBox to EDialogBoxResults
		/// </summary>
		/// <param name="buttonResult"></param>
		/// <returns></returns>
		public static Task<EDialogBoxResults> Convert(this Task<EButtonResults> buttonResult)
		{
			// The awaited result is converted inside a thread-pool task from Task.Run, so the
			// returned task completes after the source task, and a fault in the source task
			// surfaces when the returned task is awaited.
			return Task.Run(async () => Convert(await buttonResult));
		}

		/// <summary>
		/// Get operation system by OperatingSystem
		/// </summary>
		/// <param name="systemType"></param>
		/// <returns></returns>
		public static EOperationSystems Convert(this OperatingSystemType systemType)
		{
			// Unknown and any unlisted system both throw NotSupportedException; there is no
			// fallback platform.
			switch (systemType)
			{
				case OperatingSystemType.WinNT:
					return EOperationSystems.Windows;
				case OperatingSystemType.Linux:
					return EOperationSystems.Linux;
				case OperatingSystemType.OSX:
					return EOperationSystems.MacOSX;
				case OperatingSystemType.Android:
					return EOperationSystems.Android;
				case OperatingSystemType.iOS:
					return EOperationSystems.IOS;
				case OperatingSystemType.Unknown:
				default:
					throw new NotSupportedException($"Operation system {systemType.ToString()} is not supported!");
			}
		}

		/// <summary>
		/// Get хefund reason from local
		/// </summary>
		/// <param name="refundReason"></param>
		/// <returns></returns>
		public static RefundReasonEnum Convert(this ERefundReasons refundReason)
		{
			// The three local refund reasons map one-to-one by name to the device enum, and the
			// reverse method below mirrors this, so they round-trip unchanged; any other value
			// throws NotImplementedException.
			switch (refundReason)
			{
				case ERefundReasons.MoneyReturn:
					return RefundReasonEnum.MoneyReturn;
				case ERefundReasons.OperatorError:
					return RefundReasonEnum.OperatorError;
				case ERefundReasons.GoodsReturn:
					return RefundReasonEnum.GoodsReturn;
				default:
					throw new NotImplementedException($"Refund reason {refundReason.ToString()} is not implemented!");
			}
		}

		/// <summary>
		/// Get refund reason from device
		/// </summary>
		/// <param name="refundReason"></param>
		/// <returns></returns>
		public static ERefundReasons Convert(this RefundReasonEnum refundReason)
		{
			switch (refundReason)
			{
				case RefundReasonEnum.MoneyReturn:
					return ERefundReasons.MoneyReturn;
				case RefundReasonEnum.OperatorError:
					return ERefundReasons.OperatorError;
				case RefundReasonEnum.GoodsReturn:
					return ERefundReasons.GoodsReturn;
				default:
					throw new NotImplementedException($"Refund reason {refundReason.ToString()} is not implemented!");
			}
		}

		/// <summary>
		/// Get display command name
		/// </summary>
		/// <param name="command"></param>
		/// <returns></returns>
		public static string GetCommandName(this ESupportedCommands command, ITranslationService translationService)
		{
			// Each supported command maps to an interface-dictionary key; a command without a case
			// returns an empty string, so the caller gets no label instead of an exception.
			switch (command)
			{
				case ESupportedCommands.PAYMENT_BY_CARD:
					return translationService.LocalizeInterface("strPaymentByCard");
				case ESupportedCommands.TRANSACTION_DATA_PRINTING:
					return translationService.LocalizeInterface("strTransactionDataPrinting");
				case ESupportedCommands.FISCAL_RECEIPT_PRINTING:
					return translationService.LocalizeInterface("strFiscalReceiptPrinting");
				case ESupportedCommands.NON_FISCAL_RECEIPT_PRINTING:
					return translationService.LocalizeInterface("strNonFiscalReceiptPrinting");
				case ESupportedCommands.REFUND_RECEIPT_PRINTING:
					return translationService.LocalizeInterface("strRefundReceiptPrinting");
				case ESupportedCommands.DUPLICATE_RECEIPT_PRINTING:
					return translationService.LocalizeInterface("strDuplicateReceiptPrinting");
				case ESupportedCommands.CASH_MANIPULATIONS_PUT_MONEY:
					return translationService.LocalizeInterface("strDepositMoney");
				case ESupportedCommands.CASH_MANIPULATIONS_INKASSO:
					return translationService.LocalizeInterface("strWithdrawalMoney");
				case ESupportedCommands.Z_REPORT:
					return translationService.LocalizeInterface("strZReportPrinting");
				case ESupportedCommands.X_REPORT:
					return translationService.LocalizeInterface("strXReportPrinting");
				case ESupportedCommands.REPORT_FOR_THE_CURRENT_MONTH:
					return translationService.LocalizeInterface("strCurrentMonthReportPrinting");
				case ESupportedCommands.REPORT_FOR_THE_PREVIOUS_MONTH:
					return translationService.LocalizeInterface("strPreviousMonthReportPrinting");
				case ESupportedCommands.REPORT_FOR_THE_CURRENT_YEAR:
					return translationService.LocalizeInterface("strCurrentYearReportPrinting");
				case ESupportedCommands.REPORT_FOR_THE_PREVIOUS_YEAR:
					return translationService.LocalizeInterface("strPreviousYearReportPrinting");
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Get display device name
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		public static string GetDeviceName(this ESupportedDevices device, ITranslationService translationService)
		{
			// Follows the same pattern as GetCommandName: four device kinds get localized names,
			// and any other kind returns an empty string.
			switch (device)
			{
				case ESupportedDevices.PosTerminal:
					return translationService.LocalizeInterface("strPOSTerminal");
				case ESupportedDevices.FiscalDevice:
					return translationService.LocalizeInterface("strFiscalDevice");
				case ESupportedDevices.Printer:
					return translationService.LocalizeInterface("strPrinter");
				case ESupportedDevices.Scales:
					return translationService.LocalizeInterface("strScales");
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets EOperationSigns by EOperTypes
		/// </summary>
		/// <param name="operType"></param>
		/// <returns></returns>
		public static EOperationSigns GetOperSign(this EOperTypes operType)
		{
			// Refund receipts are negative, while output money, sales and payouts are positive;
			// every other operation type yields the unknown sign instead of throwing.
			return operType switch
			{
				EOperTypes.RefundReceipt => EOperationSigns.NegativeOperationSign,
				EOperTypes.OutputMoney or EOperTypes.SaleOperation or EOperTypes.Payout => EOperationSigns.PositiveOperationSign,
				_ => EOperationSigns.UnknownOperationSign,
			};
		}

		/// <summary>
		/// Get SupportedDocumentVersions by EDocumentVersionsPrinting
		/// </summary>
		/// <param name="versionPrinting"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public static EDocumentVersionsPrinting Convert(this AvaloniaControls11.Controls.PrintForm.Enums.EDocumentVersionsPrinting versionPrinting) => versionPrinting switch
		{
			AvaloniaControls11.Controls.PrintForm.Enums.EDocumentVersionsPrinting.Original => EDocumentVersionsPrinting.Original,
			AvaloniaControls11.Controls.PrintForm.Enums.EDocumentVersionsPrinting.Copy => EDocumentVersionsPrinting.Copy,
			AvaloniaControls11.Controls.PrintForm.Enums.EDocumentVersionsPrinting.TrainingOriginal => EDocumentVersionsPrinting.TrainingOriginal,
			AvaloniaControls11.Controls.PrintForm.Enums.EDocumentVersionsPrinting.TrainingCopy => EDocumentVersionsPrinting.TrainingCopy,
			_ => throw new NotImplementedException($"Document version {versionPrinting.ToString()} is not implemented!"),
		};
	}
}
