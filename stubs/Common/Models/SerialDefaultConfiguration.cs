// Stands in for the serial-connection defaults of the device-common library.
using Common.Enums;
using Common.Interfaces;

namespace Common.Models
{
    /// <summary>
    /// A serial connection with its default baud rate.
    /// </summary>
    public class SerialDefaultConfiguration : IConfiguration
    {
        public SerialDefaultConfiguration(SupportedCommunicationEnum type, string baudRate, string name = null)
        {
            Type = type;
            BaudRate = baudRate;
            Name = name ?? type.ToString();
        }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public SupportedCommunicationEnum Type { get; }

        /// <summary>Default baud rate, as text.</summary>
        public string BaudRate { get; }
    }
}
