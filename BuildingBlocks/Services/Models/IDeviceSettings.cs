namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// Connection settings of a device as chosen on the settings screens.
    /// </summary>
    public interface IDeviceSettings
    {
        /// <summary>
        /// Manufacturer (key: name, value: manufacturer).
        /// </summary>
        IKeyValue Manufacturer { get; }

        /// <summary>
        /// Model (key: model name, value: model type).
        /// </summary>
        IKeyValue Model { get; }

        /// <summary>
        /// Protocol.
        /// </summary>
        IKeyValue Protocol { get; }

        /// <summary>
        /// Serial port.
        /// </summary>
        string SerialPort { get; }

        /// <summary>
        /// Baud rate of the serial port.
        /// </summary>
        int BaudRate { get; }

        /// <summary>
        /// IP address.
        /// </summary>
        string IPAddress { get; }

        /// <summary>
        /// IP port.
        /// </summary>
        int IPPort { get; }

        /// <summary>
        /// Login of a fiscal device.
        /// </summary>
        string Login { get; }

        /// <summary>
        /// Password of a fiscal device.
        /// </summary>
        string Password { get; }

        /// <summary>
        /// Operator code of a fiscal device.
        /// </summary>
        int OperatorCode { get; }
    }
}
