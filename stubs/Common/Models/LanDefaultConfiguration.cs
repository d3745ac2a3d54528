// Stands in for the network-connection defaults of the device-common library.
using Common.Enums;
using Common.Interfaces;

namespace Common.Models
{
    /// <summary>
    /// A network connection with its default port.
    /// </summary>
    public class LanDefaultConfiguration : IConfiguration
    {
        public LanDefaultConfiguration(SupportedCommunicationEnum type, int port, string name = null)
        {
            Type = type;
            Port = port;
            Name = name ?? type.ToString();
        }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public SupportedCommunicationEnum Type { get; }

        /// <summary>Default port.</summary>
        public int Port { get; }
    }
}
