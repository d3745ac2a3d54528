using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    ///  Represents an exception thrown when invalid serial port is used.
    /// </summary>
    public sealed class UnexistingSerialPortException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnexistingSerialPortException"/> class.
        /// </summary>
        /// <param name="portName">The port name.</param>
        /// <param name="portsList">The ports list.</param>
        public UnexistingSerialPortException(string portName, string[] portsList)
            : base($"Non-existent serial port ({portName})! The following serial ports are available: {string.Join(",", portsList)}.")
        {
            // The message lists the available ports, for example "COM1,COM3"; only the requested
            // name is kept as a property.
            SerialPort = portName;
        }

        /// <summary>
        /// Gets the serial port.
        /// </summary>
        /// <value>
        /// The serial port.
        /// </value>
        public string SerialPort { get; private set; }
    }
}
