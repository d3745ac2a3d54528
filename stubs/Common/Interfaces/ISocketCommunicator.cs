// Stands in for the socket-link contract of the device-common library (a card terminal's host link).
using Common.Enums;

namespace Common.Interfaces
{
    /// <summary>
    /// A TCP link opened on demand to a given address.
    /// </summary>
    public interface ISocketCommunicator
    {
        /// <summary>Kind of the link.</summary>
        SupportedCommunicationEnum ConnectionType { get; }

        /// <summary>True while the link is open.</summary>
        bool IsConnected { get; }

        /// <summary>Connects to the address and port.</summary>
        bool Open(string ipAddress, int port);

        /// <summary>Sends bytes.</summary>
        bool Write(byte[] command);

        /// <summary>Reads the answer.</summary>
        byte[] ReadResponse();

        /// <summary>Closes the link.</summary>
        bool Close();
    }
}
