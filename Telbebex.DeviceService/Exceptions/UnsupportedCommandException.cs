using Telbebex.DeviceService.Enums;
using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when a client tries to access a command that
    /// is not supported by the device
    /// </summary>    
    public sealed class UnsupportedCommandException : CommandException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupportedCommandException"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        public UnsupportedCommandException(ESupportedCommands command)
            : base(new Exception($"The command {command.ToString()} is not supported by this device!"), command)
        {

        }
    }
}
