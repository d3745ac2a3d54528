using Telbebex.DeviceService.Enums;
using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when the device cannot execute certain command(s)
    /// </summary>
    public abstract class CommandException : ExceptionWrapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandException"/> class.
        /// </summary>
        /// <param name="baseException">The base exception.</param>
        /// <param name="command">The command.</param>
        protected CommandException(Exception baseException, ESupportedCommands command)
            : base(baseException)
        {
            Command = command;
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        public ESupportedCommands Command { get; private set; }
    }
}
