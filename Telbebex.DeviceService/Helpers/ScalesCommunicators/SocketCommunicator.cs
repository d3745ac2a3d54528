/*
 * Talks to scales over a serial port with 8 data bits and one stop bit. Writes go straight to the
 * port, and replies arrive through the DataReceived event. ReadAsync installs a new
 * TaskCompletionSource, and the event handler completes it with the bytes it drains.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using Telbebex.DeviceService.Interfaces;

namespace Telbebex.DeviceService.Helpers.ScalesCommunicators
{
  internal class SocketCommunicator : IAsyncCommunicator, IDisposable
  {
    private readonly SerialPort serialPort;
    private TaskCompletionSource<byte[]> taskSource;

    public SocketCommunicator( string portName, int baudRate, Parity parity )
    {
      this.serialPort = new SerialPort( portName, baudRate, parity, 8, StopBits.One )
      {
        ReadTimeout = 1000
      };

    }

    /// <summary>
    /// Attaches the handler only while opening the port, so repeated calls do not attach it twice;
    /// CloseCommunicatorAsync detaches it again.
    /// </summary>
    public Task<bool> OpenCommunicatorAsync()
    {
      if ( !this.serialPort.IsOpen )
      {
        this.serialPort.Open();
        this.serialPort.DataReceived += SerialPort_DataReceived;
      }

      return Task.FromResult( true );
    }

    public void Write( byte[] command ) => this.serialPort.Write( command, 0, command.Length );

    public async Task<byte[]> ReadAsync( int timeOut )
    {
      var reading = Task.Run( async () =>
      {
        taskSource = new TaskCompletionSource<byte[]>();
        return await taskSource.Task;
      } );

      // For example, a timeOut of 500 returns an empty array if no data completes the source
      // within 500 ms.
      if ( await Task.WhenAny( reading, Task.Delay( TimeSpan.FromMilliseconds( timeOut ) ) ) == reading )
        return await reading;

      return new byte[ 0 ];
    }

    private void SerialPort_DataReceived( object sender, SerialDataReceivedEventArgs e )
    {
      var port = sender as SerialPort;
      if ( port != null && port.IsOpen )
      {
        // The buffer is sized by the bytes waiting when the event starts, and bytes arriving
        // during the loop are read but dropped, so 5 waiting plus 2 more keeps only the first 5.
        var buf = new byte[ port.BytesToRead ];

        int i = 0;
        while ( port.BytesToRead > 0 )
        {
          if ( buf.Length > i )
            buf[ i ] = ( byte ) port.ReadByte();
          i++;
        }

        taskSource?.TrySetResult( buf );
      }
    }

    public async Task<bool> CloseCommunicatorAsync()
    {
      return await Task.Run( async () =>
       {
         if ( this.serialPort.IsOpen )
           this.serialPort.Close();
         this.serialPort.DataReceived -= SerialPort_DataReceived;
         await Task.Delay( 1000 );
         return true;
       } );
    }

    public void Dispose()
    {
      if ( this.serialPort != null )
      {
        if ( this.serialPort.IsOpen )
          this.serialPort.Close();
        this.serialPort.DataReceived -= SerialPort_DataReceived;
        this.serialPort.Dispose();
      }
    }
  }
}
