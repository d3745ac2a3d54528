// Stands in for the catalogue models of the card-terminal driver library.
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models
{
    /// <summary>
    /// A maker of card terminals.
    /// </summary>
    public class PinPadManufacturer : IPinPadManufacturer
    {
        public PinPadManufacturer(SupportedPinPadManufacturers manufacturer, string name)
        {
            Manufacturer = manufacturer;
            Name = name;
        }

        public SupportedPinPadManufacturers Manufacturer { get; }
        public string Name { get; }
    }

    /// <summary>
    /// A card terminal model with its defaults.
    /// </summary>
    public class DefaultPinPadConfiguration : IDefaultPinPadConfiguration
    {
        public SupportedPinPadsEnum PinPadType { get; set; }
        public string Name { get; set; }
        public IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication { get; set; }
        public IList<SupportedCountriesEnum> SupportedCountryEnums { get; set; }
        public IPinPadManufacturer МanufacturerInfo { get; set; }
    }
}
