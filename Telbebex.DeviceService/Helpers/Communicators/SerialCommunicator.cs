using Common.Enums;
using Common.Interfaces;
using System;
using System.IO.Ports;
using System.Net;
using System.Threading;

namespace Telbebex.DeviceService.Helpers.Communicators
{
    /// <summary>
    /// Serial port communicator; line settings are kept and applied when the port is opened.
    /// </summary>
    internal class SerialCommunicator:ICommunicator
    {
        private readonly SerialPort port;
        private readonly StopBits stopBits;
        private readonly Parity parity;
        private readonly int dataBits;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialCommunicator"/> class.
        /// </summary>
        /// <param name="serialPort">The serial port.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <param name="stopBits">The stop bits.</param>
        /// <param name="dataBits">The data bits.</param>
        public SerialCommunicator(string serialPort, int baudRate, ParityEnum parity = ParityEnum.NONE, StopBitsEnum stopBits = StopBitsEnum.ONE, int dataBits = 8)
        {
            port = new SerialPort(serialPort, baudRate);
            // Casts rely on StopBitsEnum and ParityEnum having the same numeric values as the
            // System.IO.Ports enums.
            this.stopBits = (StopBits)stopBits;
            this.parity = (Parity)parity;
            this.dataBits = dataBits;
        }

        /// <summary>
        /// Gets the type of the connection.
        /// </summary>
        /// <value>
        /// The type of the connection.
        /// </value>
        public SupportedCommunicationEnum ConnectionType
        {
            get
            {
                return SupportedCommunicationEnum.COM;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get
            {
                // Only reports whether the local port is open, not whether a device is attached.
                return port.IsOpen;
            }
        }

        /// <summary>
        /// Gets the remote IP address.
        /// </summary>
        /// <value>
        /// The remote IP address.
        /// </value>
        public IPAddress remote
        {
            // The serial communicator has no IP address; any access throws.
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the name of the port.
        /// </summary>
        /// <value>
        /// The name of the port.
        /// </value>
        public string portName
        {
            get
            {
                return port.PortName;
            }

            set
            {
                port.PortName = value;
            }
        }

        /// <summary>
        /// Gets the terminal identifier.
        /// </summary>
        /// <value>
        /// The terminal identifier.
        /// </value>
        public string terminalID { get; set; }

        /// <summary>
        /// Opens the communicator.
        /// </summary>
        public void Open()
        {
            if (!IsConnected)
            {
                // Parity, stop bits and data bits are set only after the port opens, so reopening
                // the same instance applies them again.
                port.Open();
                port.Parity = parity;
                port.StopBits = stopBits;
                port.DataBits = dataBits;
            }
        }

        /// <summary>
        /// Writes the specified command.
        /// </summary>
        /// <param name="command">The data.</param>
        public void Write(byte[] command)
        {
            // Throws InvalidOperationException if Open has not been called.
            port.Write(command, 0, command.Length);
        }

        public void Write(byte[] command, int staticPort)
        {
            throw new NotImplementedException();
        }

        public void Write(System.Collections.Generic.Dictionary<HttpRequestHeader, string> Headers, RequestMethodEnum requestMethod, string Route, byte[] command = null, System.Collections.Generic.List<string> CustomHeaders = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads next available byte from SerialPort.
        /// </summary>
        /// <returns>
        /// The next byte read from the SerialPort object.    
        /// </returns>
        /// <exception cref="System.IO.IOException">
        /// The port is in an invalid state.    -or-     There was an error reading from the port.
        /// </exception>
        /// <exception cref="System.TimeoutException">No byte was available to read.</exception>
        public int ReadByte()
        {
            return port.ReadByte();
        }

        /// <summary>
        /// Reads the response.
        /// </summary>
        /// <returns>Response from printer or fiscal device.</returns>
        public byte[] Read()
        {
            var buffer = new byte[1024];
            // Returns at most 1024 bytes from what is currently buffered; the port's read timeout
            // governs how long it blocks when nothing has arrived.
            var result = new byte[port.Read(buffer, 0, buffer.Length)];
            Array.Copy(buffer, result, result.Length);
            return result;
        }

        /// <summary>
        /// Closes the communicator.
        /// </summary>
        public void Close()
        {
            // Closing an unopened or already closed port does nothing.
            if (port != null && port.IsOpen)
            {
                port.Close();
                // Blocks for a fixed 1000 ms after closing so that an immediate reopen of the same
                // port does not find it still busy.
                using (EventWaitHandle ew = new ManualResetEvent(false))
                {
                    // wait for serialport to close
                    ew.WaitOne(TimeSpan.FromMilliseconds(1000));
                }
            }
        }
    }
}
