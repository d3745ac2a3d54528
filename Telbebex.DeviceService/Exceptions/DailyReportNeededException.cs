using Telbebex.DeviceService.Enums;
using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Exception thrown when Z-Report has to be performed.
    /// </summary>
    public sealed class DailyReportNeededException : CommandException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DailyReportNeededException"/> class.
        /// </summary>
        /// <param name="baseException">The base exception.</param>
        /// <param name="command">The command.</param>
        public DailyReportNeededException(Exception baseException, ESupportedCommands command)
            : base(baseException, command)
        {

        }
    }
}
