using System;
using BuildingBlocks.Enums;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Result of a device connection check; a subscriber that shows it sets <see cref="Handled"/>.
    /// </summary>
    public class DeviceConnectionEventArgs : EventArgs
    {
        public DeviceConnectionEventArgs(EDevices device, bool isConnected, string description)
        {
            Device = device;
            IsConnected = isConnected;
            Description = description;
        }

        /// <summary>The checked device.</summary>
        public EDevices Device { get; }

        /// <summary>True when the device answered.</summary>
        public bool IsConnected { get; }

        /// <summary>Error text of a failed check, empty otherwise.</summary>
        public string Description { get; }

        /// <summary>Set by the subscriber that has shown the result.</summary>
        public bool Handled { get; set; }
    }
}
