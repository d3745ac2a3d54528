/*
 * Static helpers that pick and check device connection settings and pre-check printer commands.
 * Serial port discovery and the default baud list feed connection setup.
 * ParseToSupportedCommunication turns a configured protocol name into SupportedCommunicationEnum.
 * ValidateConnectionParameters checks that the fields that protocol needs are filled, and
 * CreateComunicator builds the matching communicator from the same fields. GetIPPort and
 * GetBaudRate prefer an explicit string value and fall back to the model's default configuration,
 * while the two Create…Instance methods return a FiscalExecutionResult whose ResultException is
 * set when the device is busy or the configuration rules out the command.
 */
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers.Communicators;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PrinterService.Enums;
using PrinterService.Interfaces;
using PrinterService.Models;
using System;
using System.IO.Ports;
using System.Linq;

namespace Telbebex.DeviceService.Helpers
{
    /// <summary>
    /// Helpers static class
    /// </summary>
    public static class DeviceHelper
    {
        /// <summary>
        /// Gets the default baud rates.
        /// </summary>
        /// <returns>Returns array int with defaul baud rates</returns>
        public static int[] GetDefaulfBaudRates()
        {
            // A new array is built on each call, so a caller may change the returned values
            // without affecting later calls. GetBaudRate only accepts a configured default that
            // appears in this list.
            return new int[] { 4800, 9600, 19200, 115200 };
        }

        /// <summary>
        /// Gets the serial ports.
        /// </summary>
        /// <returns>Returns array serial ports names</returns>
        public static string[] GetSerialPorts()
        {
            string[] ports = SerialPort.GetPortNames();

            // Array.Sort uses the default string comparison, so ordering is textual rather than
            // numeric: COM1, COM10, COM2 sort in that order, not COM1, COM2, COM10.
            Array.Sort(ports);

            return ports;
        }

        /// <summary>
        /// Checks the serial port.
        /// </summary>
        /// <param name="serialPort">The serial port.</param>
        /// <returns>
        /// Returns true if serial port exist
        /// </returns>
        public static bool CheckSerialPort(string serialPort)
        {
            // Null or empty names are rejected before the port list is read.
            if (string.IsNullOrEmpty(serialPort))
            {
                return false;
            }

            // The match ignores case, so "com3" and "COM3" name the same port. Outside Windows the
            // port list holds hardware ports only, so an existing terminal device (/dev/pts/N,
            // /dev/rfcommN) also counts.
            return GetSerialPorts().FirstOrDefault(sp => sp.ToUpper().Equals(serialPort.ToUpper())) != null
                || (!OperatingSystem.IsWindows() && serialPort.StartsWith("/dev/") && System.IO.File.Exists(serialPort));
        }

        /// <summary>
        /// Matches conType against the enum's member names exactly, case included; a numeric string
        /// such as "1" is not a name and fails. Unknown names throw ArgumentException instead of
        /// returning a fallback, and a null conType makes Enum.IsDefined throw
        /// ArgumentNullException.
        /// </summary>
        public static SupportedCommunicationEnum ParseToSupportedCommunication(string conType)
        {
            if (Enum.IsDefined(typeof(SupportedCommunicationEnum), conType))
            {
                return (SupportedCommunicationEnum)Enum.Parse(typeof(SupportedCommunicationEnum), conType);
            }

            throw new ArgumentException("Incorrect connection type (protocol)!!!");
        }

        #region IDefaultPrinterConfiguration

        /// <summary>
        /// Gets the IP port.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="port">The port.</param>
        /// <returns>
        /// Returns port integer
        /// </returns>
        public static int GetIPPort(this IConfiguration configuration, string port)
        {
            // An explicit port wins only when it parses as a positive int; "0", "-1", "abc" or
            // empty fall through to the default. The fallback needs configuration to be a
            // LanDefaultConfiguration: any other type gives null from the as-cast, and reading
            // Port then throws NullReferenceException.
            if (!string.IsNullOrEmpty(port) && int.TryParse(port, out var number) && number > 0)
            {
                return number;
            }

            return (configuration as LanDefaultConfiguration).Port;
        }

        /// <summary>
        /// Gets the baud rate.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <returns>
        /// Returns baud rate integer
        /// </returns>
        public static int GetBaudRate(this IConfiguration configuration, string baudRate)
        {
            // Same precedence as GetIPPort: a positive parsed value is returned as is, even if it
            // is not one of the default rates, so "57600" gives 57600.
            if (!string.IsNullOrEmpty(baudRate) && int.TryParse(baudRate, out var number) && number > 0)
            {
                return number;
            }

            // The fallback parses the configuration's BaudRate string and returns it only if it is
            // in GetDefaulfBaudRates; otherwise FirstOrDefault yields 0. For example a default of
            // "9600" gives 9600, and "38400" gives 0. A non-numeric default throws
            // FormatException, and a configuration that is not a SerialDefaultConfiguration throws
            // NullReferenceException.
            return GetDefaulfBaudRates().FirstOrDefault(b => b == int.Parse((configuration as SerialDefaultConfiguration).BaudRate));
        }

        /// <summary>
        /// A numeric operator number is passed to the int overload so it is zero-padded to four
        /// digits; otherwise the text is used unchanged. For example ("AB", "7", 42) gives
        /// "AB-0007-0000042", while ("AB", "X1", 42) gives "AB-X1-0000042".
        /// </summary>
        public static string GetFullReceiptNumber(string fiscalRegisterNumber, string operatorNumber, ulong receiptNumber)
        {
            if (int.TryParse(operatorNumber, out var numberOperatorCode))
            {
                return GetFullReceiptNumber(fiscalRegisterNumber, numberOperatorCode, receiptNumber);
            }

            return $"{fiscalRegisterNumber}-{operatorNumber}-{receiptNumber.ToString("0000000")}";
        }

        /// <summary>
        /// Both numeric formats set minimum widths, not limits: longer values are written in full,
        /// so 12345 and 12345678 give "AB-12345-12345678". A negative code such as -5 gives
        /// "-0005".
        /// </summary>
        public static string GetFullReceiptNumber(string fiscalSerialNumber, int operatorCode, ulong saleNumber)
        {
            return $"{fiscalSerialNumber}-{operatorCode.ToString("D4")}-{saleNumber.ToString("0000000")}";
        }

        /// <summary>
        /// Checks only that the fields the protocol will use are present, not that they reach a
        /// device. Serial-type protocols need a port name and a baud rate above 1, network-type
        /// ones an address and a positive port, ECR both an address and a port name, and
        /// SystemDriver nothing; any protocol without a case is rejected. The grouping mirrors
        /// CreateComunicator, so a protocol added to one switch needs its case in the other.
        /// </summary>
        public static bool ValidateConnectionParameters(this SupportedCommunicationEnum protocol, string serialPort, int baudRate, string iPAddress, int iPPort)
        {
            switch (protocol)
            {
                case SupportedCommunicationEnum.Serial:
                // The catalogues' other serial and network names (Com, USB, ComPort, MCR, USBBridge;
                // LAN, LanTcp, WiFi, Wi_Fi_LAN, BluetoothHTML, LPT) open the same way as Serial and Lan.
                case SupportedCommunicationEnum.ComPort: case SupportedCommunicationEnum.MCR: case SupportedCommunicationEnum.USBBridge:
                case SupportedCommunicationEnum.Bluetooth: return !string.IsNullOrEmpty(serialPort) && baudRate > 1;
                case SupportedCommunicationEnum.WiFi: case SupportedCommunicationEnum.Wi_Fi_LAN: case SupportedCommunicationEnum.BluetoothHTML: case SupportedCommunicationEnum.LPT:
                case SupportedCommunicationEnum.Lan: return !string.IsNullOrEmpty(iPAddress) && iPPort > 0;
                case SupportedCommunicationEnum.ECR: return !string.IsNullOrEmpty(iPAddress) && !string.IsNullOrEmpty(serialPort);
                case SupportedCommunicationEnum.SystemDriver: return true;
                case SupportedCommunicationEnum.HTTPConnector: return !string.IsNullOrEmpty(iPAddress) && iPPort > 0;
                case SupportedCommunicationEnum.ExternDLL: return !string.IsNullOrEmpty(iPAddress) && iPPort > 0;
                default: return false;
            }
        }

        /// <summary>
        /// Builds the transport with the same grouping as ValidateConnectionParameters; no field is
        /// checked here. Serial-type protocols open with no parity, one stop bit and 8 data bits at
        /// the given rate, and network-type ones use the address and port. ECR uses only the
        /// address, and ExternDLL none of the fields. A protocol without a case ends in
        /// NotImplementedException.
        /// </summary>
        internal static ICommunicator CreateComunicator(this SupportedCommunicationEnum protocol, string serialPort, int baudRate, string iPAddress, int iPPort)
        {
            switch (protocol)
            {
                case SupportedCommunicationEnum.Serial:
                case SupportedCommunicationEnum.ComPort: case SupportedCommunicationEnum.MCR: case SupportedCommunicationEnum.USBBridge:
                case SupportedCommunicationEnum.Bluetooth: return new SerialCommunicator(serialPort, baudRate, ParityEnum.None, StopBitsEnum.One, 8);
                case SupportedCommunicationEnum.WiFi: case SupportedCommunicationEnum.Wi_Fi_LAN: case SupportedCommunicationEnum.BluetoothHTML: case SupportedCommunicationEnum.LPT:
                case SupportedCommunicationEnum.Lan: return new LanCommunicator(iPAddress, iPPort);
                case SupportedCommunicationEnum.SystemDriver: return new SystemDriverCommunicator(string.Empty);
                case SupportedCommunicationEnum.HTTPConnector: return new HttpCommunicator(iPAddress, iPPort);
                case SupportedCommunicationEnum.ECR: return new ECRCommunicator(iPAddress);
                case SupportedCommunicationEnum.ExternDLL: return new ExternDLLCommunicator();
                default:
                    break;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Pre-checks a printer command and returns a result whose ResultException stays null when
        /// nothing stops it. A disabled device records DeviceIsBusyException, but the switch still
        /// runs, and a command refusal assigned afterwards replaces it. Duplicates and month or
        /// year reports are refused with UnsupportedCommandException when the description lacks the
        /// ability or the model is PrinterTest. Manual Z or X reports give NotAutoCommandException,
        /// and commands without a case pass.
        /// </summary>
        internal static FiscalExecutionResult CreateBasePrinterInstance(bool deviceEnabled, IDefaultPrinterConfiguration printerConfiguration, ESupportedCommands operationType)
        {
            FiscalExecutionResult result = new FiscalExecutionResult();
            if (!deviceEnabled)
            {
                result.ResultException = new DeviceIsBusyException();
            }

            switch (operationType)
            {
                case ESupportedCommands.PrintDuplicateReceipt:
                    if (!printerConfiguration.DeviceDescription.DublicateIsCan || (printerConfiguration.PrinterType == SupportedPrintersEnum.PrinterTest))
                    {
                        result.ResultException = new UnsupportedCommandException(operationType);
                    }

                    break;

                case ESupportedCommands.PrintZReport:
                    if (printerConfiguration.DeviceDescription.ZReportManual)
                    {
                        result.ResultException = new NotAutoCommandException(operationType);
                    }

                    break;

                case ESupportedCommands.PrintXReport:
                    if (printerConfiguration.DeviceDescription.XReportManual)
                    {
                        result.ResultException = new NotAutoCommandException(operationType);
                    }

                    break;

                case ESupportedCommands.PrintCurrentMonthReport:
                case ESupportedCommands.PrintCurrentYearReport:
                    if (!printerConfiguration.DeviceDescription.CurrentMonthReportIsCan || (printerConfiguration.PrinterType == SupportedPrintersEnum.PrinterTest))
                    {
                        result.ResultException = new UnsupportedCommandException(operationType);
                    }

                    break;

                case ESupportedCommands.PrintPreviousMonthReport:
                case ESupportedCommands.PrintPreviousYearReport:
                    if (!printerConfiguration.DeviceDescription.PreviouseMonthReportIsCan || (printerConfiguration.PrinterType == SupportedPrintersEnum.PrinterTest))
                    {
                        result.ResultException = new UnsupportedCommandException(operationType);
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Runs the same checks as CreateBasePrinterInstance, but only when the device description
        /// says it has a printer. A device without one gets just the busy check, so every command
        /// passes for it unless the device is disabled. The transaction, serial, memory and receipt
        /// commands listed first pass explicitly, and any command absent from the switch also
        /// passes.
        /// </summary>
        internal static FiscalExecutionResult CreateBaseFiscalInstance(bool deviceEnabled, IDefaultPrinterConfiguration printerConfiguration, ESupportedCommands operationType)
        {
            FiscalExecutionResult result = new FiscalExecutionResult();
            if (!deviceEnabled)
            {
                result.ResultException = new DeviceIsBusyException();
            }

            if (printerConfiguration.DeviceDescription.IsHasPrinter)
            {
                switch (operationType)
                {
                    case ESupportedCommands.PrintTransactionData:
                    case ESupportedCommands.GetSerialNumber:
                    case ESupportedCommands.GetMemoryNumber:
                    case ESupportedCommands.PrintFiscalReceipt:
                    case ESupportedCommands.PrintNonFiscalReceipt:
                    case ESupportedCommands.PrintReturnReceipt:
                        break;

                    case ESupportedCommands.PrintDuplicateReceipt:
                        if (!printerConfiguration.DeviceDescription.DublicateIsCan || (printerConfiguration.PrinterType == SupportedPrintersEnum.PrinterTest))
                        {
                            result.ResultException = new UnsupportedCommandException(operationType);
                        }

                        break;

                    case ESupportedCommands.PrintZReport:
                        if (printerConfiguration.DeviceDescription.ZReportManual)
                        {
                            result.ResultException = new NotAutoCommandException(operationType);
                        }

                        break;

                    case ESupportedCommands.PrintXReport:
                        if (printerConfiguration.DeviceDescription.XReportManual)
                        {
                            result.ResultException = new NotAutoCommandException(operationType);
                        }

                        break;

                    case ESupportedCommands.PrintCurrentMonthReport:
                    case ESupportedCommands.PrintCurrentYearReport:
                        if (!printerConfiguration.DeviceDescription.CurrentMonthReportIsCan || printerConfiguration.PrinterType == SupportedPrintersEnum.PrinterTest)
                        {
                            result.ResultException = new UnsupportedCommandException(operationType);
                        }

                        break;

                    case ESupportedCommands.PrintPreviousMonthReport:
                    case ESupportedCommands.PrintPreviousYearReport:
                        if (!printerConfiguration.DeviceDescription.PreviouseMonthReportIsCan || printerConfiguration.PrinterType == SupportedPrintersEnum.PrinterTest)
                        {
                            result.ResultException = new UnsupportedCommandException(operationType);
                        }

                        break;
                }
            }

            return result;
        }

        #endregion IDefaultPrinterConfiguration
    }
}
