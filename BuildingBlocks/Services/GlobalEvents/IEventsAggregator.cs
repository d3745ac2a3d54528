using System;

namespace BuildingBlocks.Services.GlobalEvents
{
    /// <summary>
    /// Global application events: subscribers register a callback per event-args type and every
    /// callback of that type is called when such an event is raised.
    /// </summary>
    public interface IEventsAggregator
    {
        /// <summary>
        /// Subscribes a callback to events of type <typeparamref name="T"/>.
        /// </summary>
        void AddCallBack<T>(Action<T> callBack);

        /// <summary>
        /// Removes a callback added with <see cref="AddCallBack{T}"/>.
        /// </summary>
        void RemoveCallBack<T>(Action<T> callBack);

        /// <summary>
        /// Calls every callback subscribed to events of type <typeparamref name="T"/>.
        /// </summary>
        void InvokeCallBacks<T>(T args);
    }
}
