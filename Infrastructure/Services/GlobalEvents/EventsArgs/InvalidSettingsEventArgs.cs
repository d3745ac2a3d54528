using System;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when saving settings fails on a field; <typeparamref name="T"/> names the fields.
    /// </summary>
    public class InvalidSettingsEventArgs<T> : EventArgs
    {
        public InvalidSettingsEventArgs(T field)
        {
            Field = field;
        }

        /// <summary>The invalid field.</summary>
        public T Field { get; }
    }
}
