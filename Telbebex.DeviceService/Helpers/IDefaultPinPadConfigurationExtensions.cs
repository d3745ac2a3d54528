/*
 * Extension helpers that read a pin pad model's default configuration: the default LAN port and
 * serial baud rate, the list of supported protocols, and a match against a model type name and
 * model name given as strings. Both defaults are looked up in the SupportedCommunication
 * dictionary under the Lan or Serial key, and a missing key raises UnsupportedProtocolException
 * naming that protocol.
 */
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using Telbebex.DeviceService.Exceptions;
using PinPadService.Enums;
using PinPadService.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Telbebex.DeviceService.Helpers
{
    public static class IDefaultPinPadConfigurationExtensions
    {
        #region IDefaultPinPadConfiguration

        public static int GetDefaultIPPort(this IDefaultPinPadConfiguration pinPadConfiguration)
        {
            if (pinPadConfiguration.SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Lan))
            {
                return (pinPadConfiguration.SupportedCommunication[SupportedCommunicationEnum.Lan] as LanDefaultConfiguration).Port;
            }

            throw new UnsupportedProtocolException(SupportedCommunicationEnum.Lan);
        }

        public static int GetDefaultBaudRate(this IDefaultPinPadConfiguration pinPadConfiguration)
        {
            if (pinPadConfiguration.SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Serial))
            {
                // BaudRate is stored as text, so a non-numeric value throws FormatException here.
                return int.Parse((pinPadConfiguration.SupportedCommunication[SupportedCommunicationEnum.Serial] as SerialDefaultConfiguration).BaudRate);
            }

            throw new UnsupportedProtocolException(SupportedCommunicationEnum.Serial);
        }

        public static List<IConfiguration> GetSupportedProtocols(this IDefaultPinPadConfiguration pinPadConfiguration)
        {
            return pinPadConfiguration.SupportedCommunication.Select(i => i.Value).ToList();
        }

        /// <summary>
        /// An unknown type name returns false instead of throwing; a known one must match
        /// PinPadType, and the name must match exactly, case included.
        /// </summary>
        public static bool Equals(this IDefaultPinPadConfiguration pinPadConfiguration, string modelType, string modelName)
        {
            if (System.Enum.IsDefined(typeof(SupportedPinPadsEnum), modelType))
            {
                SupportedPinPadsEnum model = (SupportedPinPadsEnum)System.Enum.Parse(typeof(SupportedPinPadsEnum), modelType);
                return pinPadConfiguration.PinPadType.Equals(model) && pinPadConfiguration.Name.Equals(modelName);
            }

            return false;
        }
        #endregion IDefaultPinPadConfiguration
    }
}
