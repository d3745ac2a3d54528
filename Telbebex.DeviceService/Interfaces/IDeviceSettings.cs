namespace Telbebex.DeviceService.Interfaces
{
    /// <summary>
    /// Connection settings of a device (fiscal device, printer or POS terminal), as the settings
    /// screens store them. The values are text; the device models parse them.
    /// </summary>
    public abstract class IDeviceSettings
    {
        /// <summary>Manufacturer name (an enum name of the driver library).</summary>
        public abstract string Manufacturer { get; set; }

        /// <summary>Model type (an enum name of the driver library).</summary>
        public abstract string ModelType { get; set; }

        /// <summary>Model name (picks a system printer).</summary>
        public abstract string ModelName { get; set; }

        /// <summary>Connection type (a SupportedCommunicationEnum name).</summary>
        public abstract string Protocol { get; set; }

        /// <summary>Serial port name.</summary>
        public abstract string SerialPort { get; set; }

        /// <summary>Serial port speed.</summary>
        public abstract string BaudRate { get; set; }

        /// <summary>IP address.</summary>
        public abstract string IPAddress { get; set; }

        /// <summary>IP port.</summary>
        public abstract string IPPort { get; set; }

        /// <summary>Device login.</summary>
        public abstract string? Login { get; set; }

        /// <summary>Device password.</summary>
        public abstract string? Password { get; set; }

        /// <summary>Operator code.</summary>
        public abstract string? OperatorCode { get; set; }
    }
}
