using System;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when the data chosen for an export does not meet the export rules.
    /// </summary>
    public class InvalidExportDataEventArgs : EventArgs
    {
        public InvalidExportDataEventArgs(string message)
        {
            Message = message;
        }

        /// <summary>Localized description of what is wrong.</summary>
        public string Message { get; }
    }
}
