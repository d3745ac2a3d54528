// Stands in for the catalogue contracts of the card-terminal driver library. The name of the
// manufacturer property begins with a Cyrillic "M" (U+041C), as the callers spell it.
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    /// <summary>
    /// A maker of card terminals.
    /// </summary>
    public interface IPinPadManufacturer
    {
        SupportedPinPadManufacturers Manufacturer { get; }
        string Name { get; }
    }

    /// <summary>
    /// A card terminal model with its defaults.
    /// </summary>
    public interface IDefaultPinPadConfiguration
    {
        SupportedPinPadsEnum PinPadType { get; }
        string Name { get; }
        IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication { get; }
        IList<SupportedCountriesEnum> SupportedCountryEnums { get; }
        IPinPadManufacturer МanufacturerInfo { get; }
    }
}
