/*
 * Talks to a device over a plain TCP connection to a parsed IP address and port. Open connects
 * synchronously and takes the network stream, Write, Read and ReadByte use that stream directly,
 * and Close releases both, so these calls need a successful Open first. One Write overload can
 * move the connection to another port on the same host. Open ends with a fixed 200 ms wait and
 * Close with a 1000 ms wait.
 */
using Common.Enums;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Interfaces;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Telbebex.DeviceService.Helpers.Communicators
{
  /// <summary>
  /// Lan communicate channel.
  /// </summary>
  internal class LanCommunicator : ICommunicator
  {
    private IPEndPoint remoteEndPoint;
    private TcpClient client;
    private Stream stream;

    /// <summary>
    /// An address that cannot be parsed throws IncorrectIPAddressException, and the endpoint built
    /// here is reused by every Open until the port-switching Write replaces it.
    /// </summary>
    public LanCommunicator( string ipAddress, int port )
    {
      if ( !IPAddress.TryParse( ipAddress, out IPAddress ipa ) )
        throw new IncorrectIPAddressException( ipAddress );
      remote = ipa;
      Port = port;
      if ( IsConnected )
        throw new DeviceIsConnectedException();
      this.remoteEndPoint = new IPEndPoint( ipa, port );
    }

    public SupportedCommunicationEnum ConnectionType => SupportedCommunicationEnum.Lan;
    public bool IsConnected => this.client != null && this.client.Connected;
    public IPAddress remote { get; set; }
    public int Port { get; set; }
    public string portName { get; set; }
    public int? WriteTimeOut { get; set; }
    public string terminalID { get; set; }

    public void Open()
    {
      if ( !IsConnected )
      {
        this.client = new TcpClient();
        this.client.Connect( remoteEndPoint );
        
        if ( IsConnected )
          this.stream = client.GetStream();

        using ( EventWaitHandle seqNrEvent = new ManualResetEvent( false ) )
          seqNrEvent.WaitOne( TimeSpan.FromMilliseconds( 200 ) );
      }
    }

    public void Write( byte[] command )
    {
      this.stream.Write( command, 0, command.Length );
      this.stream.Flush();
    }

    /// <summary>
    /// When staticPort differs from Port, the method closes, reconnects to the same address on
    /// staticPort and stores it as Port, so later calls with that port skip the reconnect; for
    /// example, Port 5000 with staticPort 5001 reconnects once.
    /// </summary>
    public void Write( byte[] command, int staticPort )
    {
      if ( staticPort != this.Port )
      {
        this.Close();
        this.remoteEndPoint = new IPEndPoint( remote, staticPort );
        this.Open();
        this.Port = staticPort;
      }

      this.stream.Write( command, 0, command.Length );
      this.stream.Flush();
    }

    public void Write( System.Collections.Generic.Dictionary<HttpRequestHeader, string> Headers, RequestMethodEnum requestMethod, string Route, byte[] command = null, System.Collections.Generic.List<string> CustomHeaders = null ) => throw new NotSupportedException();

    public int ReadByte() => stream.ReadByte();

    /// <summary>
    /// Returns the bytes from a single read of at most 1024, trimmed to the count read; an empty
    /// array means the peer closed the connection.
    /// </summary>
    public byte[] Read()
    {
      byte[] arrBytes = new byte[ 1024 ];
      int bytesRead = this.stream.Read( arrBytes, 0, arrBytes.Length );
      byte[] byteResult = new byte[ bytesRead ];
      Array.Copy( arrBytes, byteResult, byteResult.Length );
      return byteResult;
    }

    /// <summary>
    /// Does nothing when not connected; otherwise it nulls the client, so the next Open creates a
    /// new TcpClient.
    /// </summary>
    public void Close()
    {
      if ( IsConnected )
      {
        this.client.Close();
        this.client = null;
        if ( this.stream != null )
        {
          this.stream.Close();
          this.stream.Flush();
          this.stream = null;
        }
        using ( EventWaitHandle seqNrEvent = new ManualResetEvent( false ) )
          seqNrEvent.WaitOne( TimeSpan.FromMilliseconds( 1000 ) );
      }
    }
  }
}
