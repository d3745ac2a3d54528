using System.ComponentModel;
using BuildingBlocks.Services.Models;

namespace BuildingBlocks.Services.Settings
{
    /// <summary>
    /// Editable connection settings of a device; raises PropertyChanged for every property.
    /// </summary>
    public interface IDeviceExtendedSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Whether the device is used.
        /// </summary>
        bool IsUsed { get; set; }

        /// <summary>
        /// Manufacturer.
        /// </summary>
        IKeyValue Manufacturer { get; set; }

        /// <summary>
        /// Model.
        /// </summary>
        IKeyValue Model { get; set; }

        /// <summary>
        /// Protocol.
        /// </summary>
        IKeyValue Protocol { get; set; }

        /// <summary>
        /// Serial port.
        /// </summary>
        string SerialPort { get; set; }

        /// <summary>
        /// Baud rate of the serial port.
        /// </summary>
        int BaudRate { get; set; }

        /// <summary>
        /// IP address.
        /// </summary>
        string IPAddress { get; set; }

        /// <summary>
        /// IP port.
        /// </summary>
        int IPPort { get; set; }

        /// <summary>
        /// Whether a manufacturer is selected.
        /// </summary>
        bool IsManufacturerSelected { get; }

        /// <summary>
        /// Whether a model is selected.
        /// </summary>
        bool IsModelSelected { get; }

        /// <summary>
        /// Whether a protocol is set.
        /// </summary>
        bool IsProtocolSet { get; }
    }
}
