using System;
using System.ComponentModel;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Services.ActivityObserver
{
    /// <summary>
    /// Keeps which items, partners and COM ports are in use, and watches an edited object for
    /// inactivity.
    /// </summary>
    public interface IActivityObserverService
    {
        /// <summary>
        /// Raised when the observed object changed.
        /// </summary>
        event Action<INotifyPropertyChanged> ObservedItemChanged;

        /// <summary>
        /// Raised when the observed object did not change for too long.
        /// </summary>
        event Action<INotifyPropertyChanged> NonChangingTimeLimitExceeded;

        /// <summary>
        /// Marks a COM port as in use.
        /// </summary>
        void AddActiveCOMPort(string port);

        /// <summary>
        /// Marks a COM port as free.
        /// </summary>
        void RemoveActiveCOMPort(string port);

        /// <summary>
        /// Whether a COM port is in use.
        /// </summary>
        bool COMPortIsBusy(string port);

        /// <summary>
        /// Marks a partner as in use.
        /// </summary>
        void AddNewActivePartner(IBasePartner partner);

        /// <summary>
        /// Marks a partner as no longer in use.
        /// </summary>
        void RemoveActivePartner(IBasePartner partner);

        /// <summary>
        /// Whether a partner is in use.
        /// </summary>
        bool PartnerIsActive(IBasePartner partner);

        /// <summary>
        /// Marks an item as in use.
        /// </summary>
        void AddNewActiveItem(IBaseItem item);

        /// <summary>
        /// Marks an item as no longer in use.
        /// </summary>
        void RemoveActiveItem(IBaseItem item);

        /// <summary>
        /// Whether an item is in use.
        /// </summary>
        bool ItemIsActive(IBaseItem item);
    }
}
