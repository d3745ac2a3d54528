using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when invalid IP address is used.
    /// </summary>
    public sealed class IncorrectIPAddressException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncorrectIPAddressException"/> class.
        /// </summary>
        /// <param name="iPAddress">The IP address.</param>
        public IncorrectIPAddressException(string iPAddress):base($"{iPAddress} is incorrect IP address.")
        {
            // Keeps the rejected text as given, so callers can report it without parsing the
            // message.
            IPAddress = iPAddress;
        }

        /// <summary>
        /// Gets the IP address.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        public string IPAddress { get; private set; }
    }
}
