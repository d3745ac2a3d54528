using Telbebex.DeviceService.Enums;
using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when the requested command can be executed manually only.
    /// </summary>
    public sealed class NotAutoCommandException : CommandException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotAutoCommandException"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        public NotAutoCommandException(ESupportedCommands command)
            : base(new Exception($"This device does not support automatic execution of the {command.ToString()} command! Perform the operation manually."), command)
        {

        }
    }
}
