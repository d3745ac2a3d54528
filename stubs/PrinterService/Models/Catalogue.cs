// Stands in for the catalogue models of the printer driver library (makers, models, abilities).
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using PrinterService.Enums;
using PrinterService.Interfaces;

namespace PrinterService.Models
{
    /// <summary>
    /// What a model can do.
    /// </summary>
    public class DeviceDescription
    {
        public bool DublicateIsCan { get; set; }
        public bool ZReportManual { get; set; }
        public bool XReportManual { get; set; }
        public bool CurrentMonthReportIsCan { get; set; }
        public bool PreviouseMonthReportIsCan { get; set; }
        public bool IsHasPrinter { get; set; }
    }

    /// <summary>
    /// A maker of printers.
    /// </summary>
    public class PrinterManufacturer : IPrinterManufacturer
    {
        public PrinterManufacturer(SupportedPrinterManufacturers manufacturer, string name)
        {
            Manufacturer = manufacturer;
            Name = name;
        }

        public SupportedPrinterManufacturers Manufacturer { get; }
        public string Name { get; }
    }

    /// <summary>
    /// Operating systems a driver runs on.
    /// </summary>
    public class SupportedOS : ISupportedOS
    {
        public bool Windows { get; set; }
        public bool Linux { get; set; }
        public bool OSX { get; set; }
        public bool Android { get; set; }
    }

    /// <summary>
    /// A printer model with its defaults.
    /// </summary>
    public class DefaultPrinterConfiguration : IDefaultPrinterConfiguration
    {
        public SupportedPrintersEnum PrinterType { get; set; }
        public string Name { get; set; }
        public bool IsFiscal { get; set; }
        public DeviceDescription DeviceDescription { get; set; }
        public IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication { get; set; }
        public IList<SupportedCountriesEnum> SupportedCountryEnums { get; set; }
        public ISupportedOS OSPlatform { get; set; }
        public IPrinterManufacturer МanufacturerInfo { get; set; }
        public string UserCode { get; set; }
        public string UserPassword { get; set; }
    }
}
