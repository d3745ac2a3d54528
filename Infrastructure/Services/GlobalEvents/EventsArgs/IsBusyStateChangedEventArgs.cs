using System;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when a long operation starts or ends, so the main window can show or hide its busy state.
    /// </summary>
    public class IsBusyStateChangedEventArgs : EventArgs
    {
        public IsBusyStateChangedEventArgs(bool isBusy)
        {
            IsBusy = isBusy;
        }

        /// <summary>True while the operation runs.</summary>
        public bool IsBusy { get; }
    }
}
