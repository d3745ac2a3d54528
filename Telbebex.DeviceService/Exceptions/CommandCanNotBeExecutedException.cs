using Telbebex.DeviceService.Enums;
using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when the requested command cannot be executed by the device
    /// </summary>
    public sealed class CommandCanNotBeExecutedException : CommandException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCanNotBeExecutedException"/> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="command">The command.</param>
        public CommandCanNotBeExecutedException(Exception exception, ESupportedCommands command)
            : base(exception, command)
        {

        }
    }
}
