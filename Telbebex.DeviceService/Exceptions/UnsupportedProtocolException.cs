using Common.Enums;
using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when a client tries to use
    /// a communication protocol that is not supported by the devices.
    /// </summary>
    public sealed class UnsupportedProtocolException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupportedProtocolException"/> class.
        /// </summary>
        /// <param name="protocolType">Type of the protocol.</param>
        public UnsupportedProtocolException(SupportedCommunicationEnum protocolType)
            : base($"Protocol {protocolType.ToString()} is not supported")
        {
            // Keeps the rejected protocol so callers can act on it without parsing the message.
            Protocol = protocolType;
        }

        /// <summary>
        /// Gets the type of the protocol.
        /// </summary>
        /// <value>
        /// The type of the protocol.
        /// </value>
        public SupportedCommunicationEnum Protocol { get; private set; }
    }
}
