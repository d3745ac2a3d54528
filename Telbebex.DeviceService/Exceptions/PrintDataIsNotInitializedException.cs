using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when no data is initialized for print operation.
    /// </summary>
    public sealed class PrintDataIsNotInitializedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintDataIsNotInitializedException"/> class.
        /// </summary>
        public PrintDataIsNotInitializedException() : base($"Print data is not initialized!")
        {
        }
    }
}
