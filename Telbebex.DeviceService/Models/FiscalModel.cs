using Common.Enums;
using Common.Interfaces;

using Telbebex.CommonLibrary.Enums;

using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;

using PrinterService;
using PrinterService.Enums;
using PrinterService.Helpers.SystemPrinters;
using PrinterService.Interfaces;

using System.Collections.Generic;
using System.Linq;

namespace Telbebex.DeviceService.Models
{
    /// <summary>
    /// Represents an instance of fiscal device selected by user
    /// </summary>
    public class FiscalModel
    {
        /// <summary>
        /// Cached parameter for the selected fiscal device manufacturer
        /// </summary>
        public IPrinterManufacturer Manufacturer { get; private set; }

        /// <summary>
        /// Cached parameter for the selected fiscal device model
        /// </summary>
        public IDefaultPrinterConfiguration Model { get; private set; }

        /// <summary>
        /// Cached parameter for selected fiscal device protocol communication
        /// </summary>
        public SupportedCommunicationEnum Protocol { get; private set; }

        #region COM Communication

        /// <summary>
        /// Cached parameter for selected fiscal device serial port
        /// </summary>
        public string SerialPort { get; private set; }

        /// <summary>
        /// Cached parameter for selected fiscal device baud rate
        /// </summary>
        public int BaudRate { get; private set; }

        #endregion
        #region Ethernet Communication

        /// <summary>
        /// Cached parameter for selected fiscal device IP address
        /// </summary>
        public string IPAddress { get; private set; }

        /// <summary>
        /// Cached parameter for selected fiscal device IP port
        /// </summary>
        public int IPPort { get; private set; }

        #endregion
        #region Authorization

        /// <summary>
        /// Cached parameter for selected fiscal device login
        /// </summary>
        public string PrinterLogin { get; private set; }

        /// <summary>
        /// Cached parameter for selected fiscal device password
        /// </summary>
        public string PrinterPassword { get; private set; }

        #endregion
        #region Resources

        /// <summary>
        /// Cached parameter for active operator for the selected fiscal device
        /// </summary>
        public string OperatorCode { get; private set; }

        #endregion

        /// <summary>
        /// Constructor of FiscalModel class with the entered parameters
        /// </summary>
        /// <param name="manufacturer">Fiscal device manufacturer name</param>
        /// <param name="fiscalDeviceType">Fiscal device type</param>
        /// <param name="fiscalDeviceName">Fiscal device name</param>
        /// <param name="protocol">Fiscal device communication</param>
        /// <param name="serialPort">Serial port for COM communication</param>
        /// <param name="baudRate">Baud rate for COM communication</param>
        /// <param name="ipAddress">IP address for Ethernet communication</param>
        /// <param name="ipPort">IP port for Ethernet communication</param>
        /// <param name="login">Login for fiscal device</param>
        /// <param name="password">Password for fiscal device</param>
        /// <param name="operatorCode">Authorization operator code</param>
        private FiscalModel(
            string manufacturer, string fiscalDeviceType, string fiscalDeviceName,
            string protocol,
            string serialPort, string baudRate,
            string ipAddress, string ipPort,
            string login, string password,
            string operatorCode)
        {
            #region Initialize manufacturer parameter
            // The manufacturer and model are parsed independently of each other. A parse failure
            // throws, and InitInstance catches it.
            this.Manufacturer = ParseToFiscalManufacturer(manufacturer);
            #endregion

            #region Initialize model parameter
            this.Model = ParseToFiscalModel(fiscalDeviceType, fiscalDeviceName);
            #endregion

            #region Initialize protocol parameter
            this.Protocol = DeviceHelper.ParseToSupportedCommunication(protocol);
            // Model must already be set, because this check reads its SupportedCommunication. It
            // only ensures that the selected protocol has an entry; the lookups below read the Com
            // or LAN entry instead.
            if (!this.Model.SupportedCommunication.ContainsKey(this.Protocol))
            {
                throw new UnsupportedProtocolException(this.Protocol);
            }
            #endregion
            #region Initialize related to communication parameters

            switch (this.Protocol)
            {
                case SupportedCommunicationEnum.Com:
                case SupportedCommunicationEnum.MCR:
                    {
                        // The port is checked before any communication field is set. The exception
                        // lists the available ports so the caller can offer them.
                        if (!DeviceHelper.CheckSerialPort(serialPort))
                        {
                            throw new UnexistingSerialPortException(serialPort, DeviceHelper.GetSerialPorts());
                        }
                        this.SerialPort = serialPort;
                        // Baud rate limits are always read from the Com entry, also when MCR is
                        // selected. A model that lists MCR but has no Com entry makes this
                        // dictionary lookup throw, and InitInstance turns that into a failed
                        // status.
                        this.BaudRate = DeviceHelper.GetBaudRate(this.Model.SupportedCommunication[SupportedCommunicationEnum.Com], baudRate);

                        // The fields of the other transport are set to empty and zero rather than
                        // left at their defaults. The == operator compares every field, so ignored
                        // inputs never make two models differ.
                        this.IPAddress = string.Empty;
                        this.IPPort = 0;
                        break;
                    }
                case SupportedCommunicationEnum.LAN:
                case SupportedCommunicationEnum.LPT:
                case SupportedCommunicationEnum.WiFi:
                    {
                        this.IPAddress = ipAddress;
                        // Port limits are always read from the LAN entry, also for LPT and WiFi. A
                        // model without a LAN entry makes this lookup throw. ipAddress is stored
                        // as given, with no check here.
                        this.IPPort = DeviceHelper.GetIPPort(this.Model.SupportedCommunication[SupportedCommunicationEnum.LAN], ipPort);

                        this.SerialPort = string.Empty;
                        this.BaudRate = 0;
                        break;
                    }
                // TCP keeps both the IP address and a serial port that must exist on this machine.
                // The IP port and baud rate are zeroed, so any ipPort or baudRate input is
                // ignored.
                case SupportedCommunicationEnum.TCP:
                    {
                        this.IPAddress = ipAddress;
                        if (!DeviceHelper.CheckSerialPort(serialPort))
                        {
                            throw new UnexistingSerialPortException(serialPort, DeviceHelper.GetSerialPorts());
                        }
                        this.SerialPort = serialPort;

                        this.BaudRate = 0;
                        this.IPPort = 0;
                        break;
                    }
            }

            #endregion

            // A null or empty login or password falls back to the model's built-in user code and
            // password.
            this.PrinterLogin = string.IsNullOrEmpty(login) ? this.Model.UserCode : login;
            this.PrinterPassword = string.IsNullOrEmpty(password) ? this.Model.UserPassword : password;
            // A null or empty operator code becomes "0001".
            this.OperatorCode = string.IsNullOrEmpty(operatorCode) ? "0001" : operatorCode;
        }

        /// <summary>
        /// Create a new instance of FiscalModel with the entered parameters
        /// </summary>
        /// <param name="manufacturer">Fiscal device manufacturer name</param>
        /// <param name="fiscalDeviceType">Fiscal device type</param>
        /// <param name="fiscalDeviceName">Fiscal device name</param>
        /// <param name="protocol">Fiscal device communication</param>
        /// <param name="serialPort">Serial port for COM communication</param>
        /// <param name="baudRate">Baud rate for COM communication</param>
        /// <param name="ipAddress">IP address for Ethernet communication</param>
        /// <param name="ipPort">IP port for Ethernet communication</param>
        /// <param name="login">Login for fiscal device</param>
        /// <param name="password">Password for fiscal device</param>
        /// <param name="operatorCode">Authorization operator code</param>
        /// <returns>InitNewInstanceStatus with the status and values from creation</returns>
        public static InitNewInstanceStatus<FiscalModel> InitInstance(
            string manufacturer, string fiscalDeviceType, string fiscalDeviceName,
            string protocol,
            string serialPort, string baudRate,
            string ipAddress, string ipPort,
            string login,
            string password,
            string operatorCode)
        {
            // Every exception from construction becomes a failed status instead of propagating.
            // This covers unknown maker or model, unsupported protocol, a missing serial port and
            // a lookup failure. Callers must check the status flag.
            try
            {
                var instance = new FiscalModel(
                    manufacturer, fiscalDeviceType, fiscalDeviceName,
                    protocol,
                    serialPort, baudRate,
                    ipAddress, ipPort,
                    login, password,
                    operatorCode);
                return new InitNewInstanceStatus<FiscalModel>(true, instance, null);
            }
            catch (System.Exception exception)
            {
                // The original exception is kept inside a DeviceException tagged as a fiscal
                // device and the create-instance command, so the cause survives the conversion.
                var deviceException = new DeviceException(ESupportedDevices.FiscalDevice, exception, null, string.Empty, ESupportedCommands.CreateDeviceInstance);
                return new InitNewInstanceStatus<FiscalModel>(false, null, deviceException);
            }
        }

        /// <summary>
        /// Gets the fiscal manufacturer by name
        /// </summary>
        /// <param name="manufacturerName">Fiscal device manufacturer name</param>
        /// <returns>A fiscal device manufacturer base on name or exception for invalid name</returns>
        public static IPrinterManufacturer ParseToFiscalManufacturer(string manufacturerName)
        {
            // An Unknown parse result throws. Any other maker is looked up among
            // GetFiscalManufacturers(), so a maker that parses but fails IsValidManufacturer
            // also throws.
            var selectedManufacturer = manufacturerName.ParseToPrintersManufacturer();
            if (selectedManufacturer != SupportedPrinterManufacturers.Unknown)
            {
                var fiscalManufacturer = GetFiscalManufacturers().FirstOrDefault(p => p.Manufacturer.Equals(selectedManufacturer));
                if (fiscalManufacturer != null)
                {
                    return fiscalManufacturer;
                }
            }
            throw new InvalidManufacturerException(manufacturerName);
        }

        /// <summary>
        /// Get the fiscal model by its type
        /// </summary>
        /// <param name="modelType">Fiscal device type</param>
        /// <param name="modelName">Fiscal device name</param>
        /// <returns>A fiscal device model by type or exception for invalid type</returns>
        public static IDefaultPrinterConfiguration ParseToFiscalModel(string modelType, string modelName)
        {
            var seletedPrinter = modelType.ParseToPrinter();
            // Unknown falls through to the InvalidModelException below. A SystemPrinter with no
            // matching name does the same.
            switch (seletedPrinter)
            {
                case SupportedPrintersEnum.Unknown:
                    {
                        break;
                    }

                case SupportedPrintersEnum.SystemPrinter:
                    {
                        // System printer configurations are built from the printer found on this
                        // machine, not from the static SupportedPrinters list.
                        var systemPrinter = SystemPrinterOperating.GetSystemPrinter();
                        var defaultSystemPrinters = SystemPrinterOperating.GetDefaultPrinterConfiguration(systemPrinter);
                        // string.Equals is an ordinal, case-sensitive match, so modelName must
                        // match the configuration name exactly.
                        var systemDefaultPrinter = defaultSystemPrinters.FirstOrDefault(c => c.Name.Equals(modelName));

                        if (systemDefaultPrinter != null)
                        {
                            return systemDefaultPrinter;
                        }
                        break;
                    }

                default:
                    {
                        // For every other type modelName is ignored, and the first supported
                        // printer of that type is returned. If none exists this returns null, and
                        // the constructor then throws when it reads Model, which InitInstance
                        // reports as a failure.
                        return PrinterServices.SupportedPrinters.FirstOrDefault(p => p.PrinterType.Equals(seletedPrinter));
                    }
            }

            throw new InvalidModelException(modelType);
        }

        /// <summary>
        /// List all supported fiscal device manufacturers
        /// </summary>
        /// <returns>List with supported fiscal device manufacturers</returns>
        public static IList<IPrinterManufacturer> GetFiscalManufacturers()
        {
            // This overload reads the manufacturer list directly instead of deriving it from the
            // supported printers.
            return PrinterServices.SupportedPrinterManufacturers.Where(p => p.IsValidManufacturer()).ToList();
        }
        /// <summary>
        /// List all supported fiscal device manufacturers for specified country
        /// </summary>
        /// <param name="supportedCountry">Selected country to search the supported fiscal device manufacturers</param>
        /// <returns>List with supported fiscal device manufacturers for selected country</returns>
        public static IList<IPrinterManufacturer> GetFiscalManufacturers(SupportedCountriesEnum supportedCountry)
        {
            // Each printer brings its maker, so a maker appears once per printer. Grouping by Name
            // keeps the first instance per name in list order. For example, three printers from
            // two makers give two entries.
            return PrinterServices.SupportedPrinters
                .Where(p => p.IsSupportedFiscalDevice(supportedCountry))
                .Select(p => p.МanufacturerInfo)
                .Where(p => p.IsValidManufacturer())
                .GroupBy(p => p.Name)
                .Select(g => g.First())
                .Distinct().ToList();
        }
        /// <summary>
        /// List all supported fiscal device manufacturers for specified country and used OS
        /// </summary>
        /// <param name="supportedCountry">Selected country to search the supported fiscal device manufacturers</param>
        /// <param name="oS">Selected OS ( you can select OS.Client or OS.Server )</param>
        /// <returns>List with supported fiscal device manufacturers for selected country and used OS</returns>
        public static IList<IPrinterManufacturer> GetFiscalManufacturers(SupportedCountriesEnum supportedCountry, EOperationSystems oS)
        {
            // This works like the country overload, but a printer must also support the given OS
            // for its maker to be listed.
            return PrinterServices.SupportedPrinters
                .Where(p => p.IsSupportedFiscalDevice(supportedCountry, oS))
                .Select(p => p.МanufacturerInfo)
                .Where(p => p.IsValidManufacturer())
                .GroupBy(p => p.Name)
                .Select(g => g.First())
                .Distinct().ToList();
        }

        /// <summary>
        /// List all supported fiscal devices for selected manufacturer
        /// </summary>
        /// <param name="manufacturerName">Selected manufacturer name to search for supported fiscal devices</param>
        /// <returns>List with fiscal devices for selected manufacturer</returns>
        public static List<IDefaultPrinterConfiguration> GetFiscalModels(string manufacturerName)
        {
            // Unknown maker names throw InvalidManufacturerException from
            // ParseToFiscalManufacturer before any listing happens.
            return ParseToFiscalManufacturer(manufacturerName).GetFiscalModels();
        }
        /// <summary>
        /// List all supported fiscal devices for selected manufacturer and country
        /// </summary>
        /// <param name="manufacturerName">Selected manufacturer name to search for supported fiscal devices</param>
        /// <param name="supportedCountry">Selected country to search the supported fiscal device models for selected manufacturer</param>
        /// <returns>List with fiscal devices for selected manufacturer for selected supported country</returns>
        public static List<IDefaultPrinterConfiguration> GetFiscalModels(string manufacturerName, SupportedCountriesEnum supportedCountry)
        {
            return ParseToFiscalManufacturer(manufacturerName).GetFiscalModels(supportedCountry);
        }
        /// <summary>
        /// List all supported fiscal devices for selected manufacturer for selected country and OS
        /// </summary>
        /// <param name="manufacturerName">Selected manufacturer name to search for supported fiscal devices</param>
        /// <param name="supportedCountry">Selected country to search the supported fiscal device models for selected manufacturer</param>
        /// <param name="oS">Selected OS ( you can select OS.Client or OS.Server )</param>
        /// <returns>List with fiscal devices for selected manufacturer for selected supported country and used OS</returns>
        public static List<IDefaultPrinterConfiguration> GetFiscalModels(string manufacturerName, SupportedCountriesEnum supportedCountry, EOperationSystems oS)
        {
            return ParseToFiscalManufacturer(manufacturerName).GetFiscalModels(supportedCountry, oS);
        }

        /// <summary>
        /// List all supported protocols for selected printer type and model by name
        /// </summary>
        /// <param name="modelType">Selected printer type</param>
        /// <param name="modelName">Selected printer model name</param>
        /// <returns>List with supported communication configuration for selected printer</returns>
        public static List<IConfiguration> GetSupportedProtocols(string modelType, string modelName)
        {
            // An invalid type, or an unknown system printer name, throws InvalidModelException
            // before any protocols are read.
            return ParseToFiscalModel(modelType, modelName).GetSupportedProtocols();
        }

        #region Operators

        /// <summary>
        /// Comparison between two FiscalModel instances
        /// </summary>
        /// <param name="firstComparisonModel">First comparison FiscalModel instance</param>
        /// <param name="secondComparisonModel">Second comparison FiscalModel instance</param>
        /// <returns>True if the instances are same</returns>
        public static bool operator ==(FiscalModel firstComparisonModel, FiscalModel secondComparisonModel)
        {
            // This also returns true when both sides are null.
            if (ReferenceEquals(firstComparisonModel, secondComparisonModel))
            {
                return true;
            }

            // If exactly one side is null, the result is false. Manufacturer and Model are
            // interface-typed, so == compares them by reference. Separately built models match
            // only if parsing returned the same shared configuration objects.
            return !ReferenceEquals(firstComparisonModel, null) &&
                   !ReferenceEquals(secondComparisonModel, null) &&
                   firstComparisonModel.Manufacturer == secondComparisonModel.Manufacturer &&
                   firstComparisonModel.Model == secondComparisonModel.Model &&
                   firstComparisonModel.Protocol == secondComparisonModel.Protocol &&
                   firstComparisonModel.SerialPort == secondComparisonModel.SerialPort &&
                   firstComparisonModel.BaudRate == secondComparisonModel.BaudRate &&
                   firstComparisonModel.IPAddress == secondComparisonModel.IPAddress &&
                   firstComparisonModel.IPPort == secondComparisonModel.IPPort &&
                   firstComparisonModel.PrinterLogin == secondComparisonModel.PrinterLogin &&
                   firstComparisonModel.PrinterPassword == secondComparisonModel.PrinterPassword &&
                   firstComparisonModel.OperatorCode == secondComparisonModel.OperatorCode;
        }
        /// <summary>
        /// Difference between two FiscalModel instances
        /// </summary>
        /// <param name="firstComparisonModel">First comparison FiscalModel instance</param>
        /// <param name="secondComparisonModel">Second comparison FiscalModel instance</param>
        /// <returns>True if the instances are not same</returns>
        public static bool operator !=(FiscalModel firstComparisonModel, FiscalModel secondComparisonModel)
        {
            return !(firstComparisonModel == secondComparisonModel);
        }

        public override bool Equals(object model)
        {
            return (object)this == model;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
