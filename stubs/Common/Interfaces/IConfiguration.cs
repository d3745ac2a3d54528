// Stands in for the connection-configuration contract of the device-common library.
using Common.Enums;

namespace Common.Interfaces
{
    /// <summary>
    /// A connection a device offers, with its defaults.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>Name shown for the connection.</summary>
        string Name { get; }

        /// <summary>Kind of the connection.</summary>
        SupportedCommunicationEnum Type { get; }
    }
}
