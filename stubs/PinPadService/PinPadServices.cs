// Stand-in for the entry point of the card-terminal driver library: its catalogue lists the
// stand-in terminal, and each session it opens is a StandInPinPadService.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;

namespace PinPadService
{
    /// <summary>
    /// Catalogue of card terminals and opening of terminal sessions.
    /// </summary>
    public static class PinPadServices
    {
        private static readonly IPinPadManufacturer standIn = new PinPadManufacturer(Enums.SupportedPinPadManufacturers.StandIn, "Stand-in");

        /// <summary>
        /// Every card terminal maker.
        /// </summary>
        public static IEnumerable<IPinPadManufacturer> SupportedPinPadManufacturers => new[] { standIn };

        /// <summary>
        /// Every card terminal model.
        /// </summary>
        public static IEnumerable<IDefaultPinPadConfiguration> SupportedPinPads => new IDefaultPinPadConfiguration[]
        {
            new DefaultPinPadConfiguration
            {
                PinPadType = SupportedPinPadsEnum.StandIn,
                Name = "Stand-in card terminal",
                SupportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>
                {
                    { SupportedCommunicationEnum.USB, new SerialDefaultConfiguration(SupportedCommunicationEnum.USB, "115200", "Serial") },
                    { SupportedCommunicationEnum.LAN, new LanDefaultConfiguration(SupportedCommunicationEnum.LAN, 4100, "LAN") },
                },
                SupportedCountryEnums = Enum.GetValues(typeof(SupportedCountriesEnum)).Cast<SupportedCountriesEnum>().ToList(),
                МanufacturerInfo = standIn,
            },
        };

        /// <summary>
        /// Opens a terminal session.
        /// </summary>
        public static IPinPadService GetPinPadServices(BasePinPadSettings settings, ICommunicator communicator, ISocketCommunicator hostCommunicator, Action<string, string[]> warningVisualizer)
        {
            return new StandInPinPadService(settings);
        }
    }
}
