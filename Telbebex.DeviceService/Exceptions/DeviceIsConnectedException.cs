using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when access to port in opened tcp conection
    /// </summary>
    public sealed class DeviceIsConnectedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIsConnectedException"/> class.
        /// </summary>
        public DeviceIsConnectedException()
            : base("Device is connected. Close connection first.")
        {

        }        
    }
}
