/*
 * Builds a validated printer configuration from raw string settings and answers catalog queries
 * about supported printers. The private constructor resolves the manufacturer, then the model,
 * then the protocol. It rejects a protocol the model does not list, fills the connection fields
 * that protocol needs and sets the rest to empty or zero. InitInstance is the only way to create
 * an instance, and it turns any exception from that validation into a failed status object. Static
 * helpers derive manufacturer, model and protocol lists from the shared SupportedPrinters
 * collection, and the operators compare instances field by field.
 */
using Common.Enums;
using Common.Interfaces;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using PrinterService.Helpers.SystemPrinters;
using PrinterService.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using static PrinterService.PrinterServices;

namespace Telbebex.DeviceService.Models
{
    /// <summary>
    /// Instances do not change after construction: every property has a private setter, and only
    /// the constructor assigns them.
    /// </summary>
    public class PrinterModel
    {
        private PrinterModel(string manufacturer, string printerType, string printerName, string protocol,
            string serialPort, string baudRate, string ipAddress, string ipPort, string operatorCode)
        {
            // Order matters: an unknown manufacturer throws before the model or protocol is
            // examined, so the first bad input decides which exception InitInstance wraps.
            Manufacturer = ParseToPrinterManufacturer(manufacturer);

            Model = ParseToPrinterModel(printerType, printerName);

            Protocol = DeviceHelper.ParseToSupportedCommunication(protocol);
            // SupportedCommunication is keyed by protocol, so a protocol that parses but is absent
            // for this model is rejected here, before any port value is read.
            if (!Model.SupportedCommunication.ContainsKey(Protocol))
            {
                throw new UnsupportedProtocolException(Protocol);
            }

            switch (Protocol)
            {
                case SupportedCommunicationEnum.Serial:
                case SupportedCommunicationEnum.USBBridge:
                    // The named port must exist on this machine, and the thrown exception carries
                    // the current port list so a caller can offer valid choices.
                    if (!DeviceHelper.CheckSerialPort(serialPort))
                    {
                        throw new UnexistingSerialPortException(serialPort, DeviceHelper.GetSerialPorts());
                    }

                    SerialPort = serialPort;
                    // The baud rate comes from the model's Serial configuration together with the
                    // supplied text, so a USB bridge resolves its rate the same way as a plain
                    // serial link.
                    BaudRate = DeviceHelper.GetBaudRate(Model.SupportedCommunication[SupportedCommunicationEnum.Serial], baudRate);
                    // The supplied IP input is ignored in this mode. Fixing these fields to empty
                    // and zero keeps two serial configurations that differ only in that input
                    // equal under ==.
                    IPAddress = string.Empty;
                    IPPort = default;
                    break;

                case SupportedCommunicationEnum.LanTcp:
                case SupportedCommunicationEnum.WlanTcp:
                case SupportedCommunicationEnum.BluetoothHTML:
                    // The address is stored as given without checks here. The port is derived by
                    // DeviceHelper from the model's LanTcp configuration and the supplied text.
                    IPAddress = ipAddress;
                    IPPort = DeviceHelper.GetIPPort(Model.SupportedCommunication[SupportedCommunicationEnum.LanTcp], ipPort);
                    // The serial fields are cleared for the same reason as the network fields in
                    // the serial branch.
                    SerialPort = string.Empty;
                    BaudRate = default;
                    break;

                case SupportedCommunicationEnum.UdpNetwork:
                    // UDP mode keeps the address and also requires an existing serial port, while
                    // BaudRate and IPPort stay zero.
                    IPAddress = ipAddress;
                    if (!DeviceHelper.CheckSerialPort(serialPort))
                    {
                        throw new UnexistingSerialPortException(serialPort, DeviceHelper.GetSerialPorts());
                    }

                    SerialPort = serialPort;
                    BaudRate = default;
                    IPPort = default;
                    break;
            }

            // The operator code is stored unchecked, whatever the protocol.
            OperatorCode = operatorCode;
        }

        public IPrinterManufacturer Manufacturer { get; private set; }

        public IDefaultPrinterConfiguration Model { get; private set; }

        public SupportedCommunicationEnum Protocol { get; private set; }

        public string SerialPort { get; private set; }

        /// <summary>
        /// Zero unless the protocol is Serial or USBBridge.
        /// </summary>
        public int BaudRate { get; private set; }

        public string IPAddress { get; private set; }

        /// <summary>
        /// Zero unless the protocol is LanTcp, WlanTcp or BluetoothHTML.
        /// </summary>
        public int IPPort { get; private set; }

        public string OperatorCode { get; private set; }

        /// <summary>
        /// Never throws for bad input: success returns true with the device and a null error, while
        /// any failure returns false with a null device and the wrapped error.
        /// </summary>
        public static InitNewInstanceStatus<PrinterModel> InitInstance(string manufacturer, string printerType, string printerName, string protocol,
            string serialPort, string baudRate, string ipAddress, string ipPort, string operatorCode)
        {
            try
            {
                PrinterModel device = new PrinterModel(manufacturer, printerType, printerName, protocol, serialPort, baudRate, ipAddress, ipPort, operatorCode);
                return new InitNewInstanceStatus<PrinterModel>(true, device, null);
            }
            catch (Exception ex)
            {
                // The original exception becomes the inner cause, tagged with the Printer device
                // and the CreateDeviceInstance command so callers can tell where creation failed.
                return new InitNewInstanceStatus<PrinterModel>(false, null,
                    new DeviceException(ESupportedDevices.Printer, ex, null, string.Empty, ESupportedCommands.CreateDeviceInstance));
            }
        }

        /* Manufacturers and Boundles */
        public static IPrinterManufacturer ParseToPrinterManufacturer(string manufacturerName)
        {
            var selectedManufacturer = EnumExtensions.ParseToPrintersManufacturer(manufacturerName);

            // DefaultPrinter counts as no valid choice and leads to InvalidManufacturerException.
            // Any other value is looked up in the deduplicated manufacturer list, and the lookup
            // yields null if nothing matches.
            if (selectedManufacturer != global::PrinterService.Enums.SupportedPrinterManufacturers.DefaultPrinter)
            {
                return GetPrinterManufacturers().FirstOrDefault(p => p.Manufacturer.Equals(selectedManufacturer));
            }

            throw new InvalidManufacturerException(manufacturerName);
        }

        /* Printer Types of raspective Printer Manufacturer */
        public static IDefaultPrinterConfiguration ParseToPrinterModel(string modelType, string modelName)
        {
            var seletedPrinter = EnumExtensions.ParseToPrinter(modelType);

            if (seletedPrinter != global::PrinterService.Enums.SupportedPrintersEnum.Default)
            {
                // System printers are not in the static catalog, so they are looked up among the
                // configurations built from the installed system printer.
                if (seletedPrinter == global::PrinterService.Enums.SupportedPrintersEnum.SystemPrinter)
                {
                    // Names are compared with string.Equals, which is exact and case-sensitive. If
                    // no name matches, control falls through to InvalidModelException.
                    var _printer = SystemPrinterOperating.GetDefaultPrinterConfiguration(SystemPrinterOperating.GetSystemPrinter())
                    .FirstOrDefault(c => c.Name.Equals(modelName));
                    if (_printer != null)
                    {
                        return _printer;
                    }
                }
                else
                {
                    // Returns the first catalog entry of the parsed type, or null if the catalog
                    // has none.
                    return global::PrinterService.PrinterServices.SupportedPrinters.FirstOrDefault(p => p.PrinterType.Equals(seletedPrinter));
                }
            }
            throw new InvalidModelException(modelType);
        }

        public static IList<IPrinterManufacturer> GetPrinterManufacturers()
        {
            // Each printer carries its manufacturer, so one manufacturer appears once per printer.
            // Grouping by Name keeps the first seen per name. For example, three printers from two
            // manufacturers yield two entries.
            return SupportedPrinters.Where(p => p.IsPrinter())
            .Select(p => p.МanufacturerInfo)
            .Where(p => p.IsValidManufacturer())
            .GroupBy(g => g.Name)
            .Select(g => g.First())
            .Distinct().ToList();
        }

        public static IList<IPrinterManufacturer> GetPrinterManufacturers(SupportedCountriesEnum supportedCountry)
        {
            // Same deduplication as above, but only printers supported in the given country are
            // considered.
            return SupportedPrinters.Where(p => p.IsSupportedPrinter(supportedCountry))
            .Select(p => p.МanufacturerInfo)
            .Where(p => p.IsValidManufacturer())
            .GroupBy(g => g.Name)
            .Select(g => g.First())
            .Distinct().ToList();
        }

        public static IList<IPrinterManufacturer> GetPrinterManufacturers(SupportedCountriesEnum supportedCountry, CommonLibrary.Enums.EOperationSystems oS)
        {
            // Narrows the printers further to those supported for both the country and the
            // operating system.
            return SupportedPrinters.Where(p => p.IsSupportedPrinter(supportedCountry, oS))
            .Select(p => p.МanufacturerInfo)
            .Where(p => p.IsValidManufacturer())
            .GroupBy(g => g.Name)
            .Select(g => g.First())
            .Distinct().ToList();
        }

        public static List<IDefaultPrinterConfiguration> GetPrinterModels(string manufacturerName)
        {
            // The manufacturer name is resolved first, so an unrecognized name throws
            // InvalidManufacturerException before any model is listed.
            return ParseToPrinterManufacturer(manufacturerName).GetPrinterModels();
        }

        public static List<IDefaultPrinterConfiguration> GetPrinterModels(string manufacturerName, SupportedCountriesEnum supportedCountry)
        {
            return ParseToPrinterManufacturer(manufacturerName).GetPrinterModels(supportedCountry);
        }

        public static List<IDefaultPrinterConfiguration> GetPrinterModels(string manufacturerName, SupportedCountriesEnum supportedCountry, CommonLibrary.Enums.EOperationSystems oS)
        {
            return ParseToPrinterManufacturer(manufacturerName).GetPrinterModels(supportedCountry, oS);
        }

        /* Operating Protocols */
        public static List<IConfiguration> GetSupportedProtocols(string printerType, string printerName)
        {
            // The model is resolved by the same rules as in the constructor, so a missing system
            // printer name throws InvalidModelException.
            return ParseToPrinterModel(printerType, printerName).GetSupportedProtocols();
        }

        /// <summary>
        /// Equality Operator
        /// </summary>
        public static bool operator ==(PrinterModel firstComparisonModel, PrinterModel secondComparisonModel)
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

            // Return true if the fields match:
            return firstComparisonModel.Manufacturer == secondComparisonModel.Manufacturer &&
                   firstComparisonModel.Model == secondComparisonModel.Model &&
                   firstComparisonModel.Protocol == secondComparisonModel.Protocol &&
                   firstComparisonModel.SerialPort == secondComparisonModel.SerialPort &&
                   firstComparisonModel.BaudRate == secondComparisonModel.BaudRate &&
                   firstComparisonModel.IPAddress == secondComparisonModel.IPAddress &&
                   firstComparisonModel.IPPort == secondComparisonModel.IPPort &&
                   firstComparisonModel.OperatorCode == secondComparisonModel.OperatorCode;
        }

        /// <summary>
        ///  Not Equality Operator
        /// </summary>
        public static bool operator !=(PrinterModel firstComparisonModel, PrinterModel secondComparisonModel)
        {
            // Defined as the negation of ==, so the two operators always give opposite answers for
            // the same pair.
            return !(firstComparisonModel == secondComparisonModel);
        }

        public override bool Equals(object model)
        {
            return (object)this == model;
        }

        public override int GetHashCode()
        {
            // Uses the default object hash instead of one built from the compared properties.
            return base.GetHashCode();
        }
    }
}
