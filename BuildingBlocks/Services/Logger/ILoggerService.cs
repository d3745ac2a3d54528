using System;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Logger
{
    /// <summary>
    /// Application log.
    /// </summary>
    public interface ILoggerService
    {
        /// <summary>
        /// Logs an exception raised in a method of the sender.
        /// </summary>
        void RegisterError(object sender, Exception exception, string method);

        /// <summary>
        /// Logs an exception raised by the sender.
        /// </summary>
        void RegisterError(object sender, Exception exception);

        /// <summary>
        /// Logs a message of the sender.
        /// </summary>
        void RegisterError(object sender, string message);

        /// <summary>
        /// Logs a message of the sender raised in one of its methods.
        /// </summary>
        void RegisterError(object sender, string message, string method);

        /// <summary>
        /// Logs a message at the given level.
        /// </summary>
        void RegisterError(EApplicationLogEvents logEvent, string message);
    }
}
