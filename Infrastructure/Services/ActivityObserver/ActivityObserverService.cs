/*
 * Keeps one shared registry of activity. Each observed object gets its own dispatcher timer that
 * restarts on every PropertyChanged, so NonChangingTimeLimitExceeded fires after 60 seconds
 * without a change and ObservedItemChanged fires on each change. Alongside this, it tracks COM
 * port names in lower case, and active partners and items matched by Id, so callers can ask
 * whether something is in use. All state lives in the lazily created Instance.
 */
using Avalonia.Threading;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.ActivityObserver;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infrastructure.Services.ActivityObserver
{
    public class ActivityObserverService : IActivityObserverService
    {
        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        private static ActivityObserverService activityObserverService;
        /// <summary>
        /// Seconds without a change before a timer ticks; set to 60 in the constructor.
        /// </summary>
        private readonly int nonChangingTimeLimit;
        /// <summary>
        /// Maps each observed object to its own timer; the tick handler searches the values to find
        /// the owning object.
        /// </summary>
        private IDictionary<INotifyPropertyChanged, DispatcherTimer> observedItems;
        /// <summary>
        /// Lower-cased port names; a name may appear several times, one entry per Add call.
        /// </summary>
        private IList<string> activeCOMPorts;
        private IList<IBasePartner> partners;
        private IList<IBaseItem> items;

        private ActivityObserverService()
        {
            observedItems = new Dictionary<INotifyPropertyChanged, DispatcherTimer>();
            nonChangingTimeLimit = 60;
            activeCOMPorts = new List<string>();
            partners = new List<IBasePartner>();
            items = new List<IBaseItem>();
        }

        public static ActivityObserverService Instance
        {
            get
            {
                return activityObserverService ?? (activityObserverService = new ActivityObserverService());
            }
        }

        public event Action<INotifyPropertyChanged> ObservedItemChanged;
        public event Action<INotifyPropertyChanged> NonChangingTimeLimitExceeded;


        public void SetObservedItem(INotifyPropertyChanged newItem)
        {
            // The interval is nonChangingTimeLimit seconds, and ObservingChanges runs on every
            // tick.
            var timer = new DispatcherTimer(TimeSpan.FromSeconds(nonChangingTimeLimit), DispatcherPriority.Background, ObservingChanges);
            // Dictionary.Add throws ArgumentException if the same object is observed twice, before
            // any handler is attached or the timer started.
            observedItems.Add(newItem, timer);
            newItem.PropertyChanged += ObservedItem_PropertyChanged;
            timer.Start();
        }

        public void RemoveObservedItem(INotifyPropertyChanged removedItem)
        {
            if (observedItems.ContainsKey(removedItem))
            {
                var timer = observedItems[removedItem];
                if (timer.IsEnabled)
                    timer.Stop();
                // Unsubscribing before removal keeps a later PropertyChanged from indexing a key
                // that is gone.
                removedItem.PropertyChanged -= ObservedItem_PropertyChanged;
                observedItems.Remove(removedItem);
            }
        }

        public void AddActiveCOMPort(string port)
        {
            if (!string.IsNullOrEmpty(port))
                activeCOMPorts.Add(port.ToLower());
        }

        public void RemoveActiveCOMPort(string port)
        {
            if (!string.IsNullOrEmpty(port))
            {
                port = port.ToLower();
                if (activeCOMPorts.Contains(port))
                    activeCOMPorts.Remove(port);
            }
        }

        public void ClearActiveCOMPorts()
        {
            activeCOMPorts.Clear();
        }

        public bool COMPortIsBusy(string port)
        {
            // Counts matching entries. With "COM3" added twice the count is 2 and the result is
            // true; with a single registration it is false.
            return activeCOMPorts.Count(p => p.Equals(port.ToLower())) > 1;
        }

        public void AddNewActivePartner(IBasePartner partner)
        {
            if (partner != null)
                partners.Add(partner);
        }

        public void RemoveActivePartner(IBasePartner partner)
        {
            if (partner != null)
            {
                // Matches by Id, not by reference, so a different instance with the same Id
                // removes the stored one; only the first match goes.
                var targetPartner = partners.FirstOrDefault(p => p.Id == partner.Id);
                if (targetPartner != null)
                    partners.Remove(targetPartner);
            }
        }

        public bool PartnerIsActive(IBasePartner partner)
        {
            return partners.FirstOrDefault(p => p.Id == partner.Id) != null;
        }

        public void AddNewActiveItem(IBaseItem item)
        {
            if (item != null)
                items.Add(item);
        }

        public void RemoveActiveItem(IBaseItem item)
        {
            if (item != null)
            {
                var targetItem = items.FirstOrDefault(itm => itm.Id == item.Id);
                if (targetItem != null)
                    items.Remove(targetItem);
            }
        }

        public bool ItemIsActive(IBaseItem item)
        {
            return items.FirstOrDefault(itm => itm.Id == item.Id) != null;
        }

        private void ObservedItem_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            var item = sender as INotifyPropertyChanged;
            if (item != null)
            {
                ObservedItemChanged?.Invoke(item);

                // Stopping and then starting resets the countdown, so the full interval begins
                // again from this change.
                var timer = observedItems[item];
                if (timer.IsEnabled)
                    timer.Stop();
                timer.Start();
            }
        }

        /// <summary>
        /// The timer is not stopped here, so while an object stays unchanged the event repeats once
        /// per interval.
        /// </summary>
        private void ObservingChanges(object? sender, EventArgs e)
        {
            var timer = sender as DispatcherTimer;
            if (timer != null)
            {
                // Reverse lookup over all entries; if none match, the default pair's Key is null
                // and nothing fires.
                var item = observedItems.FirstOrDefault(v => v.Value == timer).Key;
                if (item != null)
                    NonChangingTimeLimitExceeded?.Invoke(item);
            }
        }
    }
}
