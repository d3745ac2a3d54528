// Stands in for the printer-catalogue contract of the printer driver library. The name of the
// manufacturer property begins with a Cyrillic "M" (U+041C), as the callers spell it.
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using PrinterService.Enums;
using PrinterService.Models;

namespace PrinterService.Interfaces
{
    /// <summary>
    /// A printer model with its defaults.
    /// </summary>
    public interface IDefaultPrinterConfiguration
    {
        SupportedPrintersEnum PrinterType { get; }
        string Name { get; }
        bool IsFiscal { get; }
        DeviceDescription DeviceDescription { get; }
        IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication { get; }
        IList<SupportedCountriesEnum> SupportedCountryEnums { get; }
        ISupportedOS OSPlatform { get; }
        IPrinterManufacturer МanufacturerInfo { get; }
        string UserCode { get; }
        string UserPassword { get; }
    }
}
