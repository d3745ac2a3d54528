using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when a client tries to access a device that
    /// is currently busy.
    /// </summary>
    public sealed class DeviceIsBusyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIsBusyException"/> class.
        /// </summary>
        public DeviceIsBusyException()
            : base("Device is busy")
        {

        }
    }
}
