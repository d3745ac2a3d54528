/*
 * Turns an exception raised by a printer, pin pad, socket or this service into a DeviceException
 * carrying the device and an EDeviceErrors code. The constructor pattern-matches the wrapped
 * exception's runtime type. For some types it also replaces the stored base exception with a
 * CommandException subclass that records the command, so the pass-through members of
 * ExceptionWrapper then describe that wrapper. Message prefers a caller-supplied text, which is
 * kept in one case only.
 */
using Ardalis.SmartEnum;
using Common.Exceptions;
using Telbebex.DeviceService.Enums;
using PinPadService.Models.Exceptions;
using PrinterService.Interfaces;
using System;
using System.Net.Sockets;
using PrinterExceptions=PrinterService.Models.Exceptions;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when error occurs in the device processes
    /// </summary>
    public class DeviceException : ExceptionWrapper
    {
        /// <summary>
        /// Non-empty only for a user-intervention exception with no daily report pending; otherwise
        /// Message falls back to the base exception.
        /// </summary>
        private readonly string errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceException"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="baseException">The base exception.</param>
        /// <param name="status">The device status.</param>
        /// <param name="message">The error message.</param>
        /// <param name="command">The command.</param>
        public DeviceException(ESupportedDevices device, Exception baseException, IStatusObject status, string message, ESupportedCommands command)
            : base(baseException)
        {
            this.Device = device;
            errorMessage = string.Empty;
            // The first matching case wins; any type not listed falls to default and leaves Error
            // at Unknown unless the message test there matches.
            switch (baseException)
            {
                case CommunicationException cex:
                    // Maps the three known communication statuses to their own codes; any other
                    // status becomes the generic CommunicationFailed.
                    switch (cex.Status)
                    {
                        case Common.Enums.CommunicationStatusEnum.CONNECTION_FAILED:
                            Error = EDeviceErrors.ConnectionFailed;
                            break;
                        case Common.Enums.CommunicationStatusEnum.PROTOCOL_ERROR:
                            Error = EDeviceErrors.ProtocolError;
                            break;
                        case Common.Enums.CommunicationStatusEnum.DEVICE_NOT_RESPONDING:
                            Error = EDeviceErrors.DeviceNotResponding;
                            break;
                        default:
                            Error = EDeviceErrors.CommunicationFailed;
                            break;
                    }
                    break;
                // Both types share one body: the original is wrapped in a
                // CommandCanNotBeExecutedException tagged with the command, so BaseException
                // returns the wrapper, whose Message and stack trace still come from the original.
                case PrinterExceptions.CommandCanNotBeExcutedException _:
                case PinPadTransactionError _:
                    this.baseException = new CommandCanNotBeExecutedException(baseException, command);
                    Error = EDeviceErrors.CommandCanNotBeExecuted;
                    break;
                case PrinterExceptions.UserInterventionRequiredException _:
                    // A null status counts as no report pending. Example: DailyReportNeeded true
                    // gives a DailyReportNeededException base and Error DailyReportNeeded; false
                    // leaves Error at Unknown and keeps the caller's message.
                    if (status != null && status.DailyReportNeeded)
                    {
                        this.baseException = new DailyReportNeededException(baseException, command);
                        Error = EDeviceErrors.DailyReportNeeded;
                    }
                    else
                    {
                        errorMessage = message;
                    }
                    break;
                case SocketException _:
                    Error = EDeviceErrors.DeviceNotResponding;
                    break;
                // A NullReferenceException is classified as a failed connection.
                case NullReferenceException _:
                    Error = EDeviceErrors.ConnectionFailed;
                    break;
                case UnsupportedProtocolException _:
                    Error = EDeviceErrors.UnsupportedProtocol;
                    break;
                case PrintDataIsNotInitializedException _:
                    Error = EDeviceErrors.PrintDataIsNotInitialized;
                    break;
                case DeviceIsBusyException _:
                    Error = EDeviceErrors.DeviceIsBusy;
                    break;
                // NotAutoCommandException is already a CommandException, so it is kept as the base
                // and only classified.
                case NotAutoCommandException _:
                    Error = EDeviceErrors.ManualOperation;
                    break;
                case IncorrectIPAddressException _:
                    Error = EDeviceErrors.IncorrectIPAddress;
                    break;
                case DeviceIsConnectedException _:
                    Error = EDeviceErrors.ConnectionIsOpen;
                    break;
                case UnsupportedCommandException _:
                    Error = EDeviceErrors.UnsupportedCommand;
                    break;
                case UnexistingSerialPortException _:
                    Error = EDeviceErrors.UnexistingSerialPort;
                    break;
                case InvalidManufacturerException _:
                    Error = EDeviceErrors.InvalidManufacturer;
                    break;
                case InvalidModelException _:
                    Error = EDeviceErrors.InvalidModel;
                    break;
                default:
                    // Exact, case-sensitive comparison; any other wording leaves Error at Unknown.
                    if (baseException.Message.Equals("Exception Occured While Printing"))
                    {
                        Error = EDeviceErrors.FileToSaveReceiptIsLocked;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        public ESupportedDevices Device { get; private set; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        public EDeviceErrors Error { get; private set; }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        /// <returns>
        /// The error message that explains the reason for the exception, or an empty string("").
        /// </returns>
        public override string Message
        {
            get
            {
                // Shows the caller's message only when one was kept for user intervention; null or
                // empty falls through to the base exception's message.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }

                return baseException.Message;
            }
        }
    }
}
