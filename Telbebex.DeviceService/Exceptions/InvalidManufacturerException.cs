using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when invalid scales manufacturer is used.
    /// </summary>
    public sealed class InvalidManufacturerException: Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidManufacturerException"/> class.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        public InvalidManufacturerException(string deviceName) : base($"{deviceName} is incorrect device manufacturer name.")
        {
            // Keeps the rejected manufacturer name as given, separate from the formatted message.
            DeviceName = deviceName;
        }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        /// <value>
        /// The device name.
        /// </value>
        public string DeviceName { get; private set; }
    }
}
