// Stands in for the communication exception of the device-common library.
using System;
using Common.Enums;

namespace Common.Exceptions
{
    /// <summary>
    /// An exchange with a device failed.
    /// </summary>
    public class CommunicationException : Exception
    {
        public CommunicationException(CommunicationStatusEnum status, string message = null)
            : base(message ?? status.ToString())
        {
            Status = status;
        }

        /// <summary>Why it failed.</summary>
        public CommunicationStatusEnum Status { get; }
    }
}
