using System;
using System.Net;
using System.Net.Sockets;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using Common.Enums;
using System.Diagnostics.CodeAnalysis;

namespace Telbebex.DeviceService.Helpers.Communicators
{
    /// <summary>
    /// Blocking TCP communicator that reports failures as false or empty results instead of
    /// throwing, apart from a bad address or an existing connection.
    /// </summary>
    public class SocketCommunicator : ISocketCommunicator
    {
        private IPEndPoint remoteEndPoint;
        
        /// <summary>
        /// Static, so every instance shares one lock and only one socket operation runs at a time
        /// across all devices.
        /// </summary>
        private static readonly object locker;
        private TcpClient client;

        static SocketCommunicator ()
        {
            locker = new object();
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
                return SupportedCommunicationEnum.LAN;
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
                return client != null && client.Connected;
            }
        }

        /// <summary>
        /// Opens the specified IP address.
        /// </summary>
        /// <param name="ipAddress">The IP address.</param>
        /// <param name="port">The port.</param>
        /// <returns>True if connection is open</returns>
        /// <exception cref="IncorrectIPAddressException"></exception>
        /// <exception cref="DeviceIsConnectedException"></exception>
        [SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used only for generaly connection check.")]
        public bool Open(string ipAddress, int port)
        {
            // The address is validated before the lock, so a bad address throws without waiting on
            // other devices.
            if (!IPAddress.TryParse(ipAddress, out IPAddress remoteAddress))
            {
                throw new IncorrectIPAddressException(ipAddress); 
            }

            lock (locker)
            {
                // A second Open on a live connection throws rather than silently replacing the
                // client.
                if (IsConnected)
                {
                    throw new DeviceIsConnectedException();
                }

                try
                {
                    remoteEndPoint = new IPEndPoint(remoteAddress, port);
                    client = new TcpClient();
                    client.Connect(remoteEndPoint);
                }
                catch
                {
                    // do nothing here
                }

                return IsConnected;
            }
        }

        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>True if data is written on the socket</returns>
        [SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used only for generaly connection check.")]
        public bool Write(byte[] data)
        {

            lock (locker)
            {
                int result = 0;
                try
                {
                    if (IsConnected)
                    {
                        // Send returns the number of bytes sent; any count above zero counts as
                        // success, even a partial send.
                        result = client.Client.Send(data);
                    }
                }
                catch
                {
                    // do nothing here
                }

                return result > 0;
            }
        }

        /// <summary>
        /// Reads the response.
        /// </summary>
        /// <returns>Response from printer or fiscal device.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Local object cannot be disposed right away.")]
        public byte[] ReadResponse()
        {
            lock (locker)
            {
                if (IsConnected)
                {
                    // Never blocks: when no bytes are waiting yet it returns an empty array, so
                    // callers must poll.
                    if (client.Client.Available > 0)
                    {
                        var buffer = new byte[1024];
                        // Reads up to 1024 bytes; anything longer stays in the socket for the next
                        // call.
                        var result = new byte[client.Client.Receive(buffer, buffer.Length, SocketFlags.None)];
                        Array.Copy(buffer, result, result.Length);
                        return result;
                    }
                }
                return new byte[0];
            }
        }

        /// <summary>
        /// Closes the communicator.
        /// </summary>
        [SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used only for generaly connection check.")]
        public bool Close()
        {
            lock (locker)
            {
                if (IsConnected)
                {
                    client.Close();
                    client = null;
                }
                // Also returns true when nothing was connected.
                return !IsConnected;
            }            
        }
    }
}
