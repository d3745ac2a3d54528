using System;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when a database operation fails; carries the localized message to show.
    /// </summary>
    public class DataBaseErrorEventArgs : EventArgs
    {
        public DataBaseErrorEventArgs(string message)
        {
            Message = message;
        }

        /// <summary>Localized description of the failure.</summary>
        public string Message { get; }
    }
}
