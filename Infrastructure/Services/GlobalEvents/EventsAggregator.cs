using System;
using System.Collections.Generic;
using BuildingBlocks.Services.GlobalEvents;

namespace Infrastructure.Services.GlobalEvents
{
    /// <summary>
    /// Global application events: callbacks are kept per event-args type and an event reaches only
    /// the callbacks added for its own type.
    /// </summary>
    public class EventsAggregator : IEventsAggregator
    {
        #region Variables

        /// <summary>
        /// Callbacks by event-args type, in the order they were added.
        /// </summary>
        private readonly Dictionary<Type, List<Delegate>> callBacks = new Dictionary<Type, List<Delegate>>();

        #endregion

        #region Methods

        /// <summary>
        /// Subscribes a callback to events of type <typeparamref name="T"/>.
        /// </summary>
        public void AddCallBack<T>(Action<T> callBack)
        {
            if (callBack == null)
            {
                return;
            }

            lock (callBacks)
            {
                if (!callBacks.TryGetValue(typeof(T), out List<Delegate>? list))
                {
                    list = new List<Delegate>();
                    callBacks[typeof(T)] = list;
                }

                list.Add(callBack);
            }
        }

        /// <summary>
        /// Removes a callback added with <see cref="AddCallBack{T}"/>; a callback that is not there is ignored.
        /// </summary>
        public void RemoveCallBack<T>(Action<T> callBack)
        {
            lock (callBacks)
            {
                if (callBack != null && callBacks.TryGetValue(typeof(T), out List<Delegate>? list))
                {
                    list.Remove(callBack);
                }
            }
        }

        /// <summary>
        /// Calls every callback subscribed to events of type <typeparamref name="T"/>. A callback may
        /// add or remove callbacks while the event is delivered.
        /// </summary>
        public void InvokeCallBacks<T>(T args)
        {
            Delegate[] toCall;

            lock (callBacks)
            {
                if (!callBacks.TryGetValue(typeof(T), out List<Delegate>? list))
                {
                    return;
                }

                toCall = list.ToArray();
            }

            foreach (Delegate callBack in toCall)
            {
                ((Action<T>)callBack)(args);
            }
        }

        #endregion
    }
}
