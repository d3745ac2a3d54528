/*
 * Selects, from the static PrinterServices.SupportedPrinters list, the configurations whose
 * manufacturer matches the given one. The GetPrinterModels overloads also require the printer
 * checks, which are IsPrinter or IsSupportedPrinter for a country and, where given, an operating
 * system. The GetFiscalModels overloads use IsSupportedFiscalDevice in the same way. Each call
 * returns a new list, empty when nothing matches, so adding or removing entries leaves
 * SupportedPrinters unchanged.
 */
using Common.Enums;
using Telbebex.CommonLibrary.Enums;
using PrinterService;
using PrinterService.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Telbebex.DeviceService.Helpers
{
    public static class IPrinterManufacturerExtensions
    {
        public static List<IDefaultPrinterConfiguration> GetPrinterModels( this IPrinterManufacturer manufacturer ) =>
            PrinterServices.SupportedPrinters.Where( p => p.МanufacturerInfo.Manufacturer.Equals( manufacturer.Manufacturer ) && p.IsPrinter() ).ToList();

        public static List<IDefaultPrinterConfiguration> GetPrinterModels( this IPrinterManufacturer manufacturer, SupportedCountriesEnum supportedCountry ) =>
            PrinterServices.SupportedPrinters.Where( p => p.МanufacturerInfo.Manufacturer.Equals( manufacturer.Manufacturer ) && p.IsSupportedPrinter( supportedCountry ) ).ToList();

        public static List<IDefaultPrinterConfiguration> GetPrinterModels( this IPrinterManufacturer manufacturer, SupportedCountriesEnum supportedCountry, EOperationSystems oS ) =>
            PrinterServices.SupportedPrinters.Where( p => p.МanufacturerInfo.Manufacturer.Equals( manufacturer.Manufacturer ) && p.IsSupportedPrinter( supportedCountry, oS ) ).ToList();

        /// <summary>
        /// Compares only the manufacturer, so every supported configuration of that manufacturer is
        /// returned, printers included.
        /// </summary>
        public static List<IDefaultPrinterConfiguration> GetFiscalModels( this IPrinterManufacturer manufacturer ) =>
            PrinterServices.SupportedPrinters.Where( p => p.МanufacturerInfo.Manufacturer == manufacturer.Manufacturer ).ToList();

        public static List<IDefaultPrinterConfiguration> GetFiscalModels( this IPrinterManufacturer manufacturer, SupportedCountriesEnum supportedCountry ) =>
            PrinterServices.SupportedPrinters.Where( p => p.МanufacturerInfo.Manufacturer == manufacturer.Manufacturer && p.IsSupportedFiscalDevice( supportedCountry ) ).ToList();

        public static List<IDefaultPrinterConfiguration> GetFiscalModels( this IPrinterManufacturer manufacturer, SupportedCountriesEnum supportedCountry, EOperationSystems oS ) =>
            PrinterServices.SupportedPrinters.Where( p => p.МanufacturerInfo.Manufacturer == manufacturer.Manufacturer && p.IsSupportedFiscalDevice( supportedCountry, oS ) ).ToList();

        /// <summary>
        /// Invalid (also named DefaultPrinter and Unknown) marks an unset or unrecognised manufacturer; every other enum value counts as valid here.
        /// </summary>
        internal static bool IsValidManufacturer( this IPrinterManufacturer manufacturer ) => manufacturer.Manufacturer != global::PrinterService.Enums.SupportedPrinterManufacturers.Invalid;
    }
}
