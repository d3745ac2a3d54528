using Common.Enums;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Telbebex.DeviceService.Helpers.Communicators
{
    /// <summary>
    /// Wraps a TcpClient behind ICommunicator for LAN devices; the stream is set only once a
    /// connection attempt has completed, so reads and writes go through GetStream, which may wait
    /// for it.
    /// </summary>
    internal class LanCommunicatorAsync : IAsyncCommunicator, ICommunicatorExtensions
    {   
        private IPEndPoint remoteEndPoint;
        private ConnectionState<TcpClient> connectionState;
        private IAsyncResult connectionResult;
        private Stream stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanCommunicatorAsync"/> class.
        /// </summary>
        public LanCommunicatorAsync()
        {
            connectionState = new ConnectionState<TcpClient>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanCommunicatorAsync"/> class.
        /// </summary>
        /// <param name="ipAddress">The IP address.</param>
        /// <param name="port">The port.</param>
        /// <exception cref="IncorrectIPAddressException"></exception>
        /// <exception cref="DeviceIsConnectedException"></exception>
        public LanCommunicatorAsync(string ipAddress, int port) : this()
        {
            // An unparsable address throws before any field is set, so a failed construction
            // leaves no partial endpoint.
            if (!IPAddress.TryParse(ipAddress, out IPAddress remoteAddress))
            {
                throw new IncorrectIPAddressException(ipAddress);
            }

            remote = remoteAddress;
            Port = port;

            // A fresh instance has a null client, so this check is false here and the endpoint is
            // always built.
            if (IsConnected)
            {
                throw new DeviceIsConnectedException();
            }

            // Open and OpenAsync take the port from this endpoint, not from the Port property.
            remoteEndPoint = new IPEndPoint(remoteAddress, port);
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
                // A null client counts as disconnected, so Close and a failed open both leave
                // IsConnected false.
                return connectionState.Client != null && connectionState.Client.Connected;
            }
        }

        /// <summary>
        /// Gets the remote IP address.
        /// </summary>
        /// <value>
        /// The remote IP address.
        /// </value>
        public IPAddress remote { get; set; }

        /// <summary>
        /// Gets the port name.
        /// </summary>
        /// <value>
        /// The port name.
        /// </value>
        public int Port { get; set; }

        /// <summary>
        /// Gets the port name.
        /// </summary>
        /// <value>
        /// The port name.
        /// </value>
        public string portName
        {
            // The LAN communicator has no port name; any access throws.
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Communication's watchdog timer.
        /// </summary>
        public int? WriteTimeOut { get; set; }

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
                // Reset before the attempt so the callback cannot reuse a success flag left over
                // from an earlier connection.
                connectionState.Success = false;
                connectionState.Client = new TcpClient();
                // EndConnection runs when the attempt completes and may assign the stream; the
                // wait below assigns it too if the callback ran before Success was set.
                connectionResult = connectionState.Client.BeginConnect(remote, remoteEndPoint.Port, EndConnection, connectionState);
                // Waits 6000 ms for the connection unless WriteTimeOut overrides it, for example
                // 2000 for two seconds.
                var connectionTimeOut = 6000;
                if (WriteTimeOut.HasValue)
                    connectionTimeOut = WriteTimeOut.Value;
                // A timeout leaves Success false and the client unconnected, but Open does not
                // throw; callers find out through IsConnected or a null stream.
                connectionState.Success = connectionResult.AsyncWaitHandle.WaitOne(connectionTimeOut);
                if (connectionState.Success && IsConnected)
                    stream = connectionState.Client.GetStream();
            }
        }

        public async Task<bool> OpenAsync()
        {
            if (!IsConnected)
            {
                // Unlike Open, this path registers no callback and assigns the stream itself once
                // ConnectAsync completes.
                connectionState.Client = new TcpClient();
                connectionResult = null;
                Task connectionTask = connectionState.Client.ConnectAsync(remote, remoteEndPoint.Port);
                if(WriteTimeOut.HasValue)
                {
                    // Without WriteTimeOut the connection is not awaited, so on a slow link the
                    // check below usually sees an unconnected client and returns false.
                    if(await Task.WhenAny(connectionTask, Task.Delay(WriteTimeOut.Value)) == connectionTask)
                    {
                        if (IsConnected)
                            stream = connectionState.Client.GetStream();
                        // A connection that completed but faulted still reports false here rather
                        // than throwing.
                        return IsConnected;
                    }
                    else
                    {
                        //taks is not done
                        return false;
                    }
                }
                if (IsConnected)
                    stream = connectionState.Client.GetStream();
                return IsConnected;
            }
            // An existing connection is reported as success without being reopened.
            return true;
        }

        /// <summary>
        /// Closes the communicator.
        /// </summary>
        public void Close()
        {
            if (IsConnected)
            {
                // Only a connection from the synchronous Open has a connectionResult to end; one
                // made through OpenAsync has none.
                if (connectionResult != null)
                    connectionState.Client.EndConnect(connectionResult);
                connectionResult = null;
                // Setting the client to null is what makes IsConnected false from here on.
                connectionState.Client = null;
                if (stream != null)
                {
                    stream.Close();
                    stream.Flush();
                    stream = null;
                }
            }
        }

        /// <summary>
        /// Reads the response.
        /// </summary>
        /// <returns>Response from printer or fiscal device.</returns>
        public byte[] Read()
        {
            var buffer = new byte[1024];
            // Returns at most 1024 bytes per call; longer responses need repeated reads, and an
            // empty array means the stream has ended.
            var result = new byte[GetStream().Read(buffer, 0, buffer.Length)];
            Array.Copy(buffer, result, result.Length);
            return result;
        }

        public int ReadByte()
        {
            return GetStream().ReadByte();
        }

        /// <summary>
        /// Writes the specified command.
        /// </summary>
        /// <param name="command">The data.</param>
        public void Write(byte[] command)
        {
            var networkStream = GetStream();
            // Throws if GetStream returned null because the connection never completed.
            networkStream.Write(command, 0, command.Length);
            networkStream.Flush();
        }

        /// <summary>
        /// Writes to a different port on the same host by reconnecting. Port is updated after Open,
        /// so it reflects the new endpoint even when the connection fails.
        /// </summary>
        public void Write(byte[] command, int staticPort)
        {
            if (staticPort != Port)
            {
                this.Close();
                this.remoteEndPoint = new IPEndPoint(remote, staticPort);
                this.Open();
                this.Port = staticPort;
            }

            var networkStream = GetStream();
            networkStream.Write(command, 0, command.Length);
            networkStream.Flush();
        }

        public void Write(System.Collections.Generic.Dictionary<HttpRequestHeader, string> Headers, RequestMethodEnum requestMethod, string Route, byte[] command = null, System.Collections.Generic.List<string> CustomHeaders = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs on a pool thread once BeginConnect finishes; Success may still be false at that
        /// point if Open's wait has not yet returned.
        /// </summary>
        private void EndConnection(IAsyncResult ar)
        {
            if (ar.IsCompleted)
            {
                if (connectionState.Success && IsConnected)
                {
                    stream = connectionState.Client.GetStream();
                }
            }
        }

        /// <summary>
        /// Opens the connection on demand, then polls up to 20 times at 500 ms, so it can block for
        /// about 10 seconds waiting for the callback to set the stream.
        /// </summary>
        private Stream GetStream()
        {
            if (!IsConnected)
            {
                stream = null;
                Open();
            }

            var retryAttempts = 20;
            var sleepTime = 500;
            for (int i = 0; i < retryAttempts; i++)
            {
                if (stream != null)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(sleepTime);
                }
            }

            // May still be null if no connection was made within the polling window.
            return stream;
        }
    }
}
