// Stand-in for the system-printer helper of the printer driver library. The printers of the
// operating system are not driven here: the one system printer offered is the stand-in text-file printer.
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Interfaces;
using PrinterService.Enums;
using PrinterService.Interfaces;
using PrinterService.Models;
using PrinterService.Models.SystemPrinters;

namespace PrinterService.Helpers.SystemPrinters
{
    /// <summary>
    /// Printers of the operating system.
    /// </summary>
    public static class SystemPrinterOperating
    {
        /// <summary>Name of the stand-in system printer.</summary>
        public const string StandInPrinterName = "Text file printer";

        /// <summary>
        /// Names of the system printers.
        /// </summary>
        public static IList<string> GetSystemPrinter() => new List<string> { StandInPrinterName };

        /// <summary>
        /// A catalogue entry for each named system printer.
        /// </summary>
        public static IEnumerable<IDefaultPrinterConfiguration> GetDefaultPrinterConfiguration(IEnumerable<string> printerNames)
        {
            return printerNames.Select(name => new StandInPrinterConfiguration
            {
                PrinterType = SupportedPrintersEnum.SystemPrinter,
                Name = name,
                IsFiscal = false,
                DeviceDescription = new DeviceDescription { IsHasPrinter = true },
                SupportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>
                {
                    { SupportedCommunicationEnum.SystemDriver, new SystemPrinterConfiguration(name) },
                },
                SupportedCountryEnums = PrinterServices.AllCountries,
                OSPlatform = new SupportedOS { Windows = true, Linux = true, OSX = true },
                МanufacturerInfo = PrinterServices.SystemManufacturer,
                UserCode = "1",
                UserPassword = "1",
                SerialNumber = "SystemPrinter",
                FiscalMemoryNumber = string.Empty,
            }).ToList();
        }
    }
}
