// Stand-in for the entry point of the printer driver library: its catalogue lists the stand-in
// printers, and each session it opens prints to text files (see StandInPrinterService).
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PrinterService.BasePrinterServices;
using PrinterService.Enums;
using PrinterService.Helpers.SystemPrinters;
using PrinterService.Interfaces;
using PrinterService.Models;

namespace PrinterService
{
    /// <summary>
    /// Catalogue of printers and opening of printer sessions.
    /// </summary>
    public static class PrinterServices
    {
        internal static readonly IList<SupportedCountriesEnum> AllCountries = Enum.GetValues(typeof(SupportedCountriesEnum)).Cast<SupportedCountriesEnum>().ToList();

        internal static readonly IPrinterManufacturer StandInManufacturer = new PrinterManufacturer(Enums.SupportedPrinterManufacturers.StandIn, "Stand-in (text files)");

        internal static readonly IPrinterManufacturer SystemManufacturer = new PrinterManufacturer(Enums.SupportedPrinterManufacturers.System, "System");

        private static readonly ISupportedOS allSystems = new SupportedOS { Windows = true, Linux = true, OSX = true, Android = true };

        private static readonly List<IDefaultPrinterConfiguration> standInPrinters = new List<IDefaultPrinterConfiguration>
        {
            new StandInPrinterConfiguration
            {
                PrinterType = SupportedPrintersEnum.StandInFiscalPrinter,
                Name = "Stand-in fiscal printer",
                IsFiscal = true,
                DeviceDescription = new DeviceDescription { DublicateIsCan = true, CurrentMonthReportIsCan = true, PreviouseMonthReportIsCan = true, IsHasPrinter = true },
                SupportedCommunication = FiscalConnections(),
                SupportedCountryEnums = AllCountries,
                OSPlatform = allSystems,
                МanufacturerInfo = StandInManufacturer,
                UserCode = "1",
                UserPassword = "0000",
                SerialNumber = "ST000001",
                FiscalMemoryNumber = "50000001",
            },
            new StandInPrinterConfiguration
            {
                PrinterType = SupportedPrintersEnum.PrinterTest,
                Name = "Stand-in test printer",
                IsFiscal = true,
                DeviceDescription = new DeviceDescription { IsHasPrinter = true },
                SupportedCommunication = FiscalConnections(),
                SupportedCountryEnums = AllCountries,
                OSPlatform = allSystems,
                МanufacturerInfo = StandInManufacturer,
                UserCode = "1",
                UserPassword = "0000",
                SerialNumber = "ST000002",
                FiscalMemoryNumber = "50000002",
            },
            new StandInPrinterConfiguration
            {
                PrinterType = SupportedPrintersEnum.StandInReceiptPrinter,
                Name = "Stand-in receipt printer",
                IsFiscal = false,
                DeviceDescription = new DeviceDescription { DublicateIsCan = true, CurrentMonthReportIsCan = true, PreviouseMonthReportIsCan = true, IsHasPrinter = true },
                SupportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>
                {
                    { SupportedCommunicationEnum.Serial, new SerialDefaultConfiguration(SupportedCommunicationEnum.Serial, "9600", "Serial") },
                    { SupportedCommunicationEnum.LanTcp, new LanDefaultConfiguration(SupportedCommunicationEnum.LanTcp, 9100, "LAN") },
                },
                SupportedCountryEnums = AllCountries,
                OSPlatform = allSystems,
                МanufacturerInfo = StandInManufacturer,
                UserCode = "1",
                UserPassword = "1",
                SerialNumber = "SR000001",
                FiscalMemoryNumber = string.Empty,
            },
        };

        /// <summary>
        /// Every printer model: the stand-in printers and the printers of the operating system.
        /// </summary>
        public static IEnumerable<IDefaultPrinterConfiguration> SupportedPrinters =>
            standInPrinters.Concat(SystemPrinterOperating.GetDefaultPrinterConfiguration(SystemPrinterOperating.GetSystemPrinter()));

        /// <summary>
        /// Every printer maker.
        /// </summary>
        public static IEnumerable<IPrinterManufacturer> SupportedPrinterManufacturers => new[] { StandInManufacturer, SystemManufacturer };

        /// <summary>
        /// Opens a session with a fiscal device (chosen by settings.Settings.FiscalDevise, the model name).
        /// </summary>
        public static IPrinterService GetFiscalDeviceServices(BaseFiscalPrintSettings settings, EncodingEnum encoding, ICommunicator communicator, Func<string, string[], bool> userInterventionRequired, Action<string, string[]> warningVisualizer)
        {
            return new StandInPrinterService(settings, FindModel(settings.Settings.FiscalDevise));
        }

        /// <summary>
        /// Opens a session with a printer (chosen by settings.Settings.PrinterName, the model name).
        /// </summary>
        public static IPrinterService GetPrinterServices(BaseFiscalPrintSettings settings, EncodingEnum encoding, ICommunicator communicator, Func<string, string[], bool> userInterventionRequired, Action<string, string[]> warningVisualizer)
        {
            return new StandInPrinterService(settings, FindModel(settings.Settings.PrinterName));
        }

        private static StandInPrinterConfiguration FindModel(string modelName)
        {
            return SupportedPrinters.OfType<StandInPrinterConfiguration>().FirstOrDefault(p => p.Name == modelName)
                ?? throw new ArgumentException($"No stand-in printer is named \"{modelName}\".");
        }

        private static IDictionary<SupportedCommunicationEnum, IConfiguration> FiscalConnections()
        {
            return new Dictionary<SupportedCommunicationEnum, IConfiguration>
            {
                { SupportedCommunicationEnum.Com, new SerialDefaultConfiguration(SupportedCommunicationEnum.Com, "115200", "Serial") },
                { SupportedCommunicationEnum.LAN, new LanDefaultConfiguration(SupportedCommunicationEnum.LAN, 4999, "LAN") },
            };
        }
    }
}
