// Stands in for the communicator contract of the device-common library: one link to a device
// (serial port, TCP, HTTP or the system printer driver).
using System.Collections.Generic;
using System.Net;
using Common.Enums;

namespace Common.Interfaces
{
    /// <summary>
    /// A link to a device that a driver sends commands through.
    /// </summary>
    public interface ICommunicator
    {
        /// <summary>Kind of the link.</summary>
        SupportedCommunicationEnum ConnectionType { get; }

        /// <summary>Port name (serial port) or port number (network).</summary>
        string portName { get; set; }

        /// <summary>Remote address of a network link.</summary>
        IPAddress remote { get; set; }

        /// <summary>Terminal id of a card terminal link.</summary>
        string terminalID { get; set; }

        /// <summary>Opens the link.</summary>
        void Open();

        /// <summary>Sends bytes.</summary>
        void Write(byte[] command);

        /// <summary>Sends bytes to a fixed port.</summary>
        void Write(byte[] command, int staticPort);

        /// <summary>Sends an HTTP request.</summary>
        void Write(Dictionary<HttpRequestHeader, string> Headers, RequestMethodEnum requestMethod, string Route, byte[] command = null, List<string> CustomHeaders = null);

        /// <summary>Reads one byte.</summary>
        int ReadByte();

        /// <summary>Reads the answer.</summary>
        byte[] Read();

        /// <summary>Closes the link.</summary>
        void Close();
    }
}
