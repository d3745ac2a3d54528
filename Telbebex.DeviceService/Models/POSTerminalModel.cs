/*
 * Validates and holds one POS terminal's connection settings, built from string inputs, and offers
 * static lookups over the PinPadServices catalogue of supported pin pads and manufacturers. The
 * constructor chains the static parsers in order: the manufacturer name becomes a manufacturer,
 * the model name is resolved within that manufacturer, and the protocol must be a key of the
 * model's SupportedCommunication map. Depending on the protocol it fills either serial or network
 * settings and blanks the others. The catalogue queries drop entries whose manufacturer or pin pad
 * type is Unknown, and == compares all seven properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Models;
using PinPadService;
using PinPadService.Enums;
using Common.Interfaces;
using PinPadService.Interfaces;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Exceptions;

namespace Telbebex.DeviceService.Models
{
    /// <summary>
    /// Immutable from outside: every property has a private setter and is assigned only in the
    /// constructor.
    /// </summary>
    public class POSTerminalModel
    {
        #region Properties

        public IPinPadManufacturer Manufacturer { get; private set; }

        public IDefaultPinPadConfiguration Model { get; private set; }

        public SupportedCommunicationEnum Protocol { get; private set; }

        public string SerialPort { get; private set; }

        public int BaudRate { get; private set; }

        public string IPAddress { get; private set; }

        public int IPPort { get; private set; }

        #endregion

        #region Factory
        /// <summary>
        /// Each argument arrives as a string; baudRate and ipPort are turned into ints by
        /// DeviceHelper against the model's defaults rather than parsed here.
        /// </summary>
        public POSTerminalModel(string manufacturer, string terminalType, 
            string protocol, string serialPort, string baudRate, string ipAddress, string ipPort)
        {
            Manufacturer = ParseToPOSTerminalManufacturer(manufacturer);
            // Model lookup needs the resolved Manufacturer, so these two lines must stay in this
            // order.
            Model = ParseToPOSTerminalModel(Manufacturer, terminalType);

            Protocol = DeviceHelper.ParseToSupportedCommunication(protocol);
            // Rejects a protocol the chosen model does not list, so the dictionary reads in the
            // switch below only touch keys tied to a supported protocol.
            if (!Model.SupportedCommunication.ContainsKey(Protocol))
            {
                throw new UnsupportedProtocolException(Protocol);
            }

            // If Protocol matches none of these cases, the four connection properties keep their
            // default values: null strings and zero ints.
            switch (Protocol)
            {
                case SupportedCommunicationEnum.USB:
                case SupportedCommunicationEnum.ComPort:
                    // The error message lists every serial port DeviceHelper reports, joined with
                    // commas.
                    if (!DeviceHelper.CheckSerialPort(serialPort))
                    {
                        throw new ArgumentException(
                            $"Non-existent serial port!!! There are {String.Join(",", (DeviceHelper.GetSerialPorts()))} serial ports.");
                    }

                    SerialPort = serialPort;
                    // The USB entry's configuration supplies the baud-rate defaults for both USB
                    // and ComPort.
                    BaudRate = DeviceHelper.GetBaudRate(Model.SupportedCommunication[SupportedCommunicationEnum.USB]
                        , baudRate);
                    IPAddress = string.Empty;
                    IPPort = 0;

                    break;
                // All three network variants share the LAN entry's configuration for the port
                // default, and the IP address is stored as given without checks.
                case SupportedCommunicationEnum.LAN:
                case SupportedCommunicationEnum.Wi_Fi:
                case SupportedCommunicationEnum.Wi_Fi_LAN:
                    IPAddress = ipAddress;
                    IPPort = DeviceHelper.GetIPPort(
                        Model.SupportedCommunication[SupportedCommunicationEnum.LAN], ipPort);

                    SerialPort = string.Empty;
                    BaudRate = 0;

                    break;
                // GSM keeps both an IP address and a checked serial port but sets BaudRate and
                // IPPort to zero.
                case SupportedCommunicationEnum.GSM:

                    IPAddress = ipAddress;
                    if (!DeviceHelper.CheckSerialPort(serialPort))
                    {
                        throw new UnexistingSerialPortException(serialPort, DeviceHelper.GetSerialPorts());
                    }
                    SerialPort = serialPort;
                    BaudRate = 0;
                    IPPort = 0;

                    break;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the catalogue's manufacturer list in its order, leaving out the Unknown entry.
        /// </summary>
        public static List<IPinPadManufacturer> GetPOSTerminalManufacturers()
        {
            List<IPinPadManufacturer> manufacturers = new List<IPinPadManufacturer>();
            foreach (var manufacturer in PinPadServices.SupportedPinPadManufacturers)
            {
                if (manufacturer.Manufacturer != SupportedPinPadManufacturers.Unknown)
                {
                    manufacturers.Add(manufacturer);
                }
            }

            return manufacturers;
        }

        /// <summary>
        /// Derives manufacturers from the pin pads sold in the given country instead of the
        /// manufacturer list. GroupBy on Name keeps the first manufacturer object seen for each
        /// name, so two pads from one manufacturer yield one entry, in order of first appearance.
        /// </summary>
        public static List<IPinPadManufacturer> GetPOSTerminalManufacturers(SupportedCountriesEnum supportedCountry)
        {
            List<IPinPadManufacturer> manufacturers =
            (
                from p in PinPadServices.SupportedPinPads
                where p.PinPadType != SupportedPinPadsEnum.Unknown && p.SupportedCountryEnums.Contains(supportedCountry)
                select p.МanufacturerInfo
            ).GroupBy(g => g.Name). //manufacturer by name
            Select(g => g.First()).Distinct(). //unique in group
            ToList();

            return manufacturers;
        }

        /// <summary>
        /// Both string overloads delegate to the typed overloads after resolving the name, so they
        /// throw InvalidManufacturerException for names that are not enum members.
        /// </summary>
        public static List<IDefaultPinPadConfiguration> GetPOSTerminalModels(string manufacturerName)
        {
            return GetPOSTerminalModels(ParseToPOSTerminalManufacturer(manufacturerName));
        }

        public static List<IDefaultPinPadConfiguration> GetPOSTerminalModels(string manufacturerName, SupportedCountriesEnum supportedCountry)
        {
            return GetPOSTerminalModels(ParseToPOSTerminalManufacturer(manufacturerName), supportedCountry);
        }

        /// <summary>
        /// Matches by the manufacturer enum value, not by object identity, so any object with the
        /// same Manufacturer value gives the same list.
        /// </summary>
        public static List<IDefaultPinPadConfiguration> GetPOSTerminalModels(IPinPadManufacturer manufacturer)
        {
            return
            (
                from p in PinPadServices.SupportedPinPads
                where p.МanufacturerInfo.Manufacturer == manufacturer.Manufacturer &&
                      p.PinPadType != SupportedPinPadsEnum.Unknown
                select p
            ).ToList();
        }

        public static List<IDefaultPinPadConfiguration> GetPOSTerminalModels(IPinPadManufacturer manufacturer, SupportedCountriesEnum supportedCountry)
        {
            return
                (
                    from p in PinPadServices.SupportedPinPads
                    where p.PinPadType != SupportedPinPadsEnum.Unknown && 
                          p.МanufacturerInfo.Manufacturer == manufacturer.Manufacturer &&
                          p.SupportedCountryEnums.Contains(supportedCountry)
                    select p
                ).ToList();
        }

        /// <summary>
        /// Returns the configuration objects of every supported protocol except ComPort.
        /// </summary>
        public static List<IConfiguration> GetSupportedProtocols(IDefaultPinPadConfiguration pOSTerminalModel)
        {
            return
                (
                    from i in pOSTerminalModel.SupportedCommunication
                    where i.Key != SupportedCommunicationEnum.ComPort
                    select i.Value
                ).ToList();
        }

        /// <summary>
        /// Same filter as the overload above, applied to a model resolved from its manufacturer and
        /// model names.
        /// </summary>
        public static List<IConfiguration> GetSupportedProtocols(string manufacturerName, string terminalType)
        {
            IDefaultPinPadConfiguration tempModel = ParseToPOSTerminalModel(ParseToPOSTerminalManufacturer(manufacturerName), terminalType);
            return
                (
                    from i in tempModel.SupportedCommunication
                    where i.Key != SupportedCommunicationEnum.ComPort
                    select i.Value
                ).ToList();
        }

        /// <summary>
        /// Reads the port from the model's LAN configuration; a model without a LAN entry raises
        /// UnsupportedProtocolException.
        /// </summary>
        public static int GetDefaultIPPort(IDefaultPinPadConfiguration pOSTerminalModel)
        {
            if (pOSTerminalModel.SupportedCommunication.ContainsKey(SupportedCommunicationEnum.LAN))
            {
                return (pOSTerminalModel.SupportedCommunication[SupportedCommunicationEnum.LAN] as LanDefaultConfiguration)
                .Port;
            }
            else
            {
                throw new UnsupportedProtocolException(SupportedCommunicationEnum.LAN);
            }
        }

        /// <summary>
        /// BaudRate is stored as a string in the USB configuration, so it is parsed to int here; a
        /// model without a USB entry raises UnsupportedProtocolException.
        /// </summary>
        public static int GetDefaultBaudRate(IDefaultPinPadConfiguration pOSTerminalModel)
        {
            if (pOSTerminalModel.SupportedCommunication.ContainsKey(SupportedCommunicationEnum.USB))
            {
                return int.Parse((pOSTerminalModel.SupportedCommunication[SupportedCommunicationEnum.USB] as SerialDefaultConfiguration)
                    .BaudRate);
            }
            else
            {
                throw new UnsupportedProtocolException(SupportedCommunicationEnum.USB);
            }
        }

        /// <summary>
        /// The name must match an enum member name exactly, as Enum.IsDefined does for strings;
        /// anything else throws. A defined name with no entry in the filtered list, such as
        /// Unknown, returns null.
        /// </summary>
        public static IPinPadManufacturer ParseToPOSTerminalManufacturer(string manufacturerName)
        {
            if (Enum.IsDefined(typeof(SupportedPinPadManufacturers), manufacturerName))
            {
                SupportedPinPadManufacturers selectedManufacturer =
                    (SupportedPinPadManufacturers)Enum.Parse(typeof(SupportedPinPadManufacturers), manufacturerName);
                return GetPOSTerminalManufacturers().FirstOrDefault(p => p.Manufacturer.Equals(selectedManufacturer));
            }

            throw new InvalidManufacturerException(manufacturerName);

        }

        /// <summary>
        /// Same as the overload above, but searches only manufacturers with pin pads in the given
        /// country, so a valid name can still yield null.
        /// </summary>
        public static IPinPadManufacturer ParseToPOSTerminalManufacturer(string manufacturerName, SupportedCountriesEnum supportedCountry)
        {
            if (Enum.IsDefined(typeof(SupportedPinPadManufacturers), manufacturerName))
            {
                SupportedPinPadManufacturers selectedManufacturer =
                    (SupportedPinPadManufacturers)Enum.Parse(typeof(SupportedPinPadManufacturers), manufacturerName);
                return GetPOSTerminalManufacturers(supportedCountry).FirstOrDefault(p => p.Manufacturer.Equals(selectedManufacturer));
            }

            throw new InvalidManufacturerException(manufacturerName);

        }

        /// <summary>
        /// The model list is built before the name is checked, and a valid enum name that this
        /// manufacturer does not make falls back to the manufacturer's first model. For example,
        /// another maker's model name returns this maker's first listed pad, or null if it lists
        /// none.
        /// </summary>
        public static IDefaultPinPadConfiguration ParseToPOSTerminalModel(IPinPadManufacturer manufacturer, string modelType)
        {
            List<IDefaultPinPadConfiguration> models = GetPOSTerminalModels(manufacturer);
            if (Enum.IsDefined(typeof(SupportedPinPadsEnum), modelType))
            {
                SupportedPinPadsEnum selectedModel =
                        (SupportedPinPadsEnum)Enum.Parse(typeof(SupportedPinPadsEnum), modelType);
                return models.FirstOrDefault(p => p.PinPadType == selectedModel) ?? models.FirstOrDefault();
            }
            throw new InvalidModelException(modelType);
        }

        /// <summary>
        /// Country-filtered version of the lookup above, with the same fallback to the first model
        /// in the filtered list.
        /// </summary>
        public static IDefaultPinPadConfiguration ParseToPOSTerminalModel(IPinPadManufacturer manufacturer, SupportedCountriesEnum supportedCountry, string modelType)
        {
            List<IDefaultPinPadConfiguration> models = GetPOSTerminalModels(manufacturer, supportedCountry);
            if (Enum.IsDefined(typeof(SupportedPinPadsEnum), modelType))
            {
                SupportedPinPadsEnum selectedModel =
                        (SupportedPinPadsEnum)Enum.Parse(typeof(SupportedPinPadsEnum), modelType);
                return models.FirstOrDefault(p => p.PinPadType == selectedModel) ?? models.FirstOrDefault();
            }
            throw new InvalidModelException(modelType);
        }


        /// <summary>
        /// Manufacturer and Model are interface-typed, so == on them compares references; the
        /// string and numeric properties compare by value.
        /// </summary>
        public static bool operator ==(POSTerminalModel firstComparisonModel, POSTerminalModel secondComparisonModel)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(firstComparisonModel, secondComparisonModel))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)firstComparisonModel == null) || ((object)secondComparisonModel == null))
            {
                return false;
            }

            // Two terminals are equal only when all seven properties match, including the blanked
            // fields for the unused connection kind.
            return (
                firstComparisonModel.Manufacturer == secondComparisonModel.Manufacturer &&
                        firstComparisonModel.Model == secondComparisonModel.Model &&
                        firstComparisonModel.Protocol == secondComparisonModel.Protocol &&
                        firstComparisonModel.SerialPort == secondComparisonModel.SerialPort &&
                        firstComparisonModel.BaudRate == secondComparisonModel.BaudRate &&
                        firstComparisonModel.IPAddress == secondComparisonModel.IPAddress &&
                        firstComparisonModel.IPPort == secondComparisonModel.IPPort);
        }

        /// <summary>
        /// Defined through == so both operators always give opposite results.
        /// </summary>
        public static bool operator !=(POSTerminalModel firstComparisonModel, POSTerminalModel secondComparisonModel)
        {
            return !(firstComparisonModel == secondComparisonModel);
        }

        /// <summary>
        /// Because both operands are typed object, this compares references and does not call the
        /// overloaded == above.
        /// </summary>
        public override bool Equals(object model)
        {
            return (object)this == model;
        }

        /// <summary>
        /// Uses the reference-based hash from object, matching the reference comparison in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
