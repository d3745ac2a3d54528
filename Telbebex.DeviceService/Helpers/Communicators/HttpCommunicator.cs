/*
 * Sends HTTP GET or POST requests to a device at a fixed address and port and returns the response
 * body as bytes. Write builds the request and keeps it in the webRequest field, and Read fetches
 * that request's response, so each Read must follow a Write. The socket-style interface members
 * all throw NotSupportedException.
 */
using Common.Enums;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Telbebex.DeviceService.Helpers.Communicators
{
  /// <summary>
  /// Http communicator for a devices connected to the network and communicates via http protocol
  /// </summary>
  public class HttpCommunicator : ICommunicator
  {
    /// <summary>
    /// Stays null until the first Write; a method other than GET or POST leaves the previous
    /// request in place.
    /// </summary>
    private HttpWebRequest webRequest;

    public HttpCommunicator( string IpAddress, int Port )
    {
      portName = Port.ToString();
      ipAddress = IpAddress;
    }

    public virtual SupportedCommunicationEnum ConnectionType { get => SupportedCommunicationEnum.Http; }
    public string ipAddress { get; set; }
    public string portName { get; set; }

    public IPAddress remote { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

    public string terminalID { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

    public void Open() => throw new NotSupportedException();
    public void Write( byte[] command ) => throw new NotSupportedException();
    public void Write( byte[] command, int staticPort ) => throw new NotSupportedException();
    public virtual void Write( Dictionary<HttpRequestHeader, string> Headers, RequestMethodEnum requestMethod, string Route, byte[] command = null, List<string> CustomHeaders = null )
    {
      switch ( requestMethod )
      {
        case RequestMethodEnum.POST:
          webRequest = ( HttpWebRequest ) WebRequest.Create( "http://" + this.ipAddress + ":" + this.portName + Route );
          webRequest.Method = requestMethod.ToString();
          // For POST, command must not be null, because its length replaces this zero once the
          // headers are set.
          webRequest.ContentLength = 0;
          if ( Headers.Count > 0 )
          {
            foreach ( KeyValuePair<HttpRequestHeader, string> item in Headers )
            {
              // HttpWebRequest accepts the restricted Content-Type and Accept headers only through
              // its own properties, and adding them to Headers would throw.
              if ( item.Key == HttpRequestHeader.ContentType )
                webRequest.ContentType = Headers[ HttpRequestHeader.ContentType ];
              else if ( item.Key == HttpRequestHeader.Accept )
                webRequest.Accept = Headers[ HttpRequestHeader.Accept ];
              else
                webRequest.Headers.Add( item.Key, item.Value );
            }
          }
          if ( CustomHeaders != null )
            CustomHeaders.ForEach( item =>
            {
              webRequest.Headers.Add( item );
            } );
          webRequest.ContentLength = command.Length;
          // POST writes the body here, while a GET request is only sent when Read calls
          // GetResponse.
          webRequest.GetRequestStream().Write( command, 0, command.Length );
          break;

        case RequestMethodEnum.GET:
          webRequest = ( HttpWebRequest ) WebRequest.Create( "http://" + this.ipAddress + ":" + this.portName + Route );
          webRequest.Method = requestMethod.ToString();
          if ( Headers != null )
          {
            foreach ( KeyValuePair<HttpRequestHeader, string> item in Headers )
            {
              if ( item.Key == HttpRequestHeader.ContentType )
                webRequest.ContentType = item.Value;
              else if ( item.Key == HttpRequestHeader.Accept )
                webRequest.Accept = item.Value;
              else
                webRequest.Headers.Add( item.Key, item.Value );
            }
          }
          if ( CustomHeaders != null )
            CustomHeaders.ForEach( item => webRequest.Headers.Add( item ) );
          break;
        default:
          break;
      }
      // Every Write blocks the caller for 100 ms, even when the method was not handled.
      using ( EventWaitHandle seqNrEvent = new ManualResetEvent( false ) )
        seqNrEvent.WaitOne( TimeSpan.FromMilliseconds( 100 ) );

    }
    public int ReadByte() => throw new NotSupportedException();
    /// <summary>
    /// Copies the body in 4096-byte chunks until a read returns 0, so a 10,000-byte body takes
    /// reads of 4096, 4096, 1808 and 0.
    /// </summary>
    public byte[] Read()
    {
      byte[] buffer = new byte[ 4096 ];

      try
      {
        HttpWebResponse webResponse = ( HttpWebResponse ) webRequest.GetResponse();
        using ( Stream stream = webResponse.GetResponseStream() )
          using ( MemoryStream ms = new MemoryStream() )
          {
            int count = 0;
            do
            {
              count = stream.Read( buffer, 0, buffer.Length );
              ms.Write( buffer, 0, count );
            } while ( count != 0 );

            return ms.ToArray();
          }

      }
      catch ( WebException ex )
      {
        // A 404 is not treated as an error here: its body is printed to the console and returned
        // as UTF-8 bytes, or null is returned when it has no stream.
        HttpWebResponse resp = ex.Response as HttpWebResponse;
        if ( resp != null && resp.StatusCode == HttpStatusCode.NotFound )
        {
          using ( Stream stream = resp.GetResponseStream() )
          {
            if ( stream != null )
              using ( StreamReader reader = new StreamReader( stream ) )
              {
                string text = reader.ReadToEnd();
                Console.WriteLine( text );
                return Encoding.UTF8.GetBytes( text );
              }
          }
          return null;
        }

        // Any other failure, including one with no response such as a refused connection, closes
        // the response if there is one and is rethrown as ExecutionEngineException carrying only
        // the message.
        ex.Response?.Close();
        throw new ExecutionEngineException( ex.Message );
      }
    }
    public void Close() => throw new NotSupportedException();
  }
}
