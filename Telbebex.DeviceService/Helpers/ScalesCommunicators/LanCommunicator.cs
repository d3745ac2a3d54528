using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Interfaces;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Telbebex.DeviceService.Helpers.ScalesCommunicators
{
    /// <summary>
    /// TCP transport for scales; the address must parse as an IP literal or the constructor throws.
    /// </summary>
    internal class LanCommunicator  : IAsyncCommunicator, IDisposable
    {
        private readonly IPAddress iPAddress;
        private readonly int iPPort;
        private TcpClient client;
        private NetworkStream stream;

        public LanCommunicator( string _iPAddress, int _iPPort )
        {
            if ( !IPAddress.TryParse( _iPAddress, out iPAddress ) )
                throw new IncorrectIPAddressException( _iPAddress );
            iPPort = _iPPort;
        }

        /// <summary>
        /// Reuses the same client on later calls and connects only when it is not already
        /// connected.
        /// </summary>
        public async Task<bool> OpenCommunicatorAsync()
        {
            if ( client == null )
                client = new TcpClient();
            if ( !client.Connected )
                await client.ConnectAsync( this.iPAddress, this.iPPort );
            return true;
        }
        /// <summary>
        /// The stream is fetched on every write, so ReadAsync returns an empty array until Write
        /// has run once.
        /// </summary>
        public void Write( byte[] command )
        {
            this.stream = client.GetStream();
            // The write is started but not awaited.
            this.stream.WriteAsync( command, 0, command.Length );
        }

        public async Task<byte[]> ReadAsync( int timeOut )
        {
            var reading = Task.Run( async () =>
            {
                if ( stream != null )
                {
                    byte[] responseData = new byte[ 512 ];

                    // Returns the bytes of the first reply the scales send (the scales keep the
                    // connection open); an empty array when the peer closed the connection.
                    int count = await stream.ReadAsync( responseData, 0, responseData.Length );
                    Array.Resize( ref responseData, count );
                    return responseData;
                }
                return new byte[ 0 ];
            } );

            // timeOut is in milliseconds; on timeout an empty array is returned and the read task keeps
            // running.
            if ( await Task.WhenAny( reading, Task.Delay( TimeSpan.FromMilliseconds( timeOut ) ) ) == reading )
                return await reading;

            return new byte[ 0 ];
        }

        public Task<bool> CloseCommunicatorAsync()
        {
            if ( client?.Connected == true )
            {
                if ( this.stream != null )
                {
                    this.stream.Close();
                    this.stream.Flush();
                    this.stream.Dispose();
                }
                this.client.Close();
                // A closed client cannot connect again, so the next open makes a new one.
                this.client = null;
            }
            return Task.FromResult( true );
        }

        public void Dispose()
        {
            if ( this.stream != null )
            {
                this.stream.Close();
                this.stream.Flush();
                this.stream.Dispose();
            }
            this.client?.Close();
            this.client?.Dispose();
        }
    }
}
