/*
 * Converts between the shared libraries' enums and the printer service's: a country to its
 * language, the shared country type to SupportedCountriesEnum, a printer document type to
 * EECCheckTypes, and configuration strings to printer manufacturer and model enums. The
 * conversions treat unknown input differently: the country conversion throws, the document
 * conversion falls back to the enum default, and the string parsers return Invalid.
 */
using Common.Enums;
using Telbebex.CommonLibrary.Enums;
using System;

namespace Telbebex.DeviceService.Helpers
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// Only Bulgaria, Russia, Romania and Ukraine get their own language; every other country,
        /// including the four listed explicitly, gets English.
        /// </summary>
        internal static SupportedLanguagesEnum GetLanguage(this SupportedCountriesEnum country)
        {
            switch (country)
            {
                case SupportedCountriesEnum.Bulgaria: return SupportedLanguagesEnum.Bulgarian; // bg - BG
                case SupportedCountriesEnum.Russia: return SupportedLanguagesEnum.Russian;    // ru - RU
                case SupportedCountriesEnum.Romania: return SupportedLanguagesEnum.Romanian;  // ro - RO
                case SupportedCountriesEnum.Ukraine: return SupportedLanguagesEnum.Ukrainian; // uk - UA
                case SupportedCountriesEnum.Moldova:
                case SupportedCountriesEnum.Armenia:
                case SupportedCountriesEnum.Greece:
                case SupportedCountriesEnum.Uzbekistan: return SupportedLanguagesEnum.English;    // en - US
                default: return SupportedLanguagesEnum.English;                              // en - US
            }
        }

        /// <summary>
        /// Only eight countries convert; any other value throws NotSupportedException naming the
        /// country by its EnglishName. Thailand and Vietnam convert here, yet GetLanguage still
        /// gives English for them.
        /// </summary>
        internal static SupportedCountriesEnum Convert(this ECountries country)
        {
            switch (country.EnumValue)
            {
                case CountryEnums.Bulgaria: return SupportedCountriesEnum.Bulgaria;
                case CountryEnums.Russia: return SupportedCountriesEnum.Russia;
                case CountryEnums.Greece: return SupportedCountriesEnum.Greece;
                case CountryEnums.Armenia: return SupportedCountriesEnum.Armenia;
                case CountryEnums.Thailand: return SupportedCountriesEnum.Thailand;
                case CountryEnums.Vietnam: return SupportedCountriesEnum.Vietnam;
                case CountryEnums.Romania: return SupportedCountriesEnum.Romania;
                case CountryEnums.Ukraine: return SupportedCountriesEnum.Ukraine;
                default: throw new NotSupportedException($"{country.EnglishName} is not supportred!");
            }
        }

        /// <summary>
        /// A document type without a case returns default(EECCheckTypes) instead of throwing, so
        /// callers cannot tell that result apart from a genuine value of 0.
        /// </summary>
        internal static EECCheckTypes Convert(this global::PrinterService.Enums.SupportedDocumentsEnum documentType)
        {
            switch (documentType)
            {
                case global::PrinterService.Enums.SupportedDocumentsEnum.Sale: return EECCheckTypes.SalesReceipt;
                case global::PrinterService.Enums.SupportedDocumentsEnum.Return: return EECCheckTypes.RefundReceipt;
                case global::PrinterService.Enums.SupportedDocumentsEnum.CorrectionSale: return EECCheckTypes.AdjustmentSalesReceipt;
                case global::PrinterService.Enums.SupportedDocumentsEnum.CorrectionReturn: return EECCheckTypes.AdjustmentRefundReceipt;
                case global::PrinterService.Enums.SupportedDocumentsEnum.OringinalBIO: return EECCheckTypes.UnfiscalSalesReceipt;
                case global::PrinterService.Enums.SupportedDocumentsEnum.BIO: return EECCheckTypes.DeferredUnfiscalSalesReceipt;
                default: return default(EECCheckTypes);
            }
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively against member names, and a miss gives
        /// Invalid rather than an exception; a null name makes Enum.IsDefined throw
        /// ArgumentNullException. ParseToPrinter follows the same rule for printer models.
        /// </summary>
        internal static global::PrinterService.Enums.SupportedPrinterManufacturers ParseToPrintersManufacturer(this string manufacturerName)
        {
            if (Enum.IsDefined(typeof(global::PrinterService.Enums.SupportedPrinterManufacturers), manufacturerName))
            {
                return (global::PrinterService.Enums.SupportedPrinterManufacturers)Enum.Parse(typeof(global::PrinterService.Enums.SupportedPrinterManufacturers), manufacturerName);
            }

            return global::PrinterService.Enums.SupportedPrinterManufacturers.Invalid;
        }

        internal static global::PrinterService.Enums.SupportedPrintersEnum ParseToPrinter(this string printerType)
        {
            if (Enum.IsDefined(typeof(global::PrinterService.Enums.SupportedPrintersEnum), printerType))
            {
                return (global::PrinterService.Enums.SupportedPrintersEnum)Enum.Parse(typeof(global::PrinterService.Enums.SupportedPrintersEnum), printerType);
            }

            return global::PrinterService.Enums.SupportedPrintersEnum.Invalid;
        }
    }
}
