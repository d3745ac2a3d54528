/*
 * Checks that EventsAggregator routes callbacks by the type of their event arguments. An invoke
 * reaches only the callbacks registered for its own type. A removed callback is no longer called,
 * while another callback of the same type still is. Every handler writes what it receives into one
 * shared list, which the assertions compare.
 */
using System.Collections.Generic;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Xunit;

namespace Infrastructure.Tests
{
    public class EventsAggregatorTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with an empty list.
        /// </summary>
        private readonly List<string> received = new List<string>();

        private void OnBusy(IsBusyStateChangedEventArgs args) => received.Add($"busy {args.IsBusy}");

        private void OnBusyToo(IsBusyStateChangedEventArgs args) => received.Add("busy too");

        private void OnConnection(DeviceConnectionEventArgs args) => received.Add("connection");

        [Fact]
        public void InvokeCallBacks_ReachesOnlyTheCallBacksOfItsType()
        {
            EventsAggregator aggregator = new EventsAggregator();
            aggregator.AddCallBack<IsBusyStateChangedEventArgs>(OnBusy);
            aggregator.AddCallBack<DeviceConnectionEventArgs>(OnConnection);

            aggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

            // OnConnection, registered for DeviceConnectionEventArgs, is not called by the
            // busy-state invoke.
            Assert.Equal(new[] { "busy True" }, received);
        }

        [Fact]
        public void RemovedCallBack_IsNotCalledAnyMore()
        {
            EventsAggregator aggregator = new EventsAggregator();
            aggregator.AddCallBack<IsBusyStateChangedEventArgs>(OnBusy);
            aggregator.AddCallBack<IsBusyStateChangedEventArgs>(OnBusyToo);

            // Removed by a new delegate of the same method, as the views do; a second removal is ignored.
            aggregator.RemoveCallBack<IsBusyStateChangedEventArgs>(OnBusy);
            aggregator.RemoveCallBack<IsBusyStateChangedEventArgs>(OnBusy);
            aggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            Assert.Equal(new[] { "busy too" }, received);
        }
    }
}
