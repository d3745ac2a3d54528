/*
 * Describes an order being built: a customer, its lines, a total, and the selected and input
 * lines. Methods add, update and remove lines, validate the order, and prepare payment and storage
 * data. SaveStockData reads the non-synchronised and accounted stock lists, removes saved records
 * from them, and calls RefreshStockData once every record has succeeded.
 */
using BuildingBlocks.Services.Models;
using System;
using System.Collections.Generic;
using BuildingBlocks.Repositories.Models;
using System.Threading.Tasks;
using System.Collections.Specialized;
using AxisInfrastructure.Helpers;

namespace AxisInfrastructure.Interfaces
{
    public interface IOrder : INotifyCollectionChanged, IDisposable
    {
        IAxisPartner Customer { get; }
        IReadOnlyCollection<IAxisOrderItem> Items { get; }

        decimal TotalAmount { get; }

        IAxisOrderItem SelectedItem { get; set; }
        IAxisOrderItem InputItem { get; }

        void UpdateCustomer(IAxisPartner customer);

        bool AddDefaultItem();
        void AddNewItem(IAxisItem item);
        void UpdateItem(IAxisOrderItem item, int orderIndex);
        void RemoveItem(IAxisOrderItem item);
        void ClearItems();
        bool UpdateSelectedItem(IAxisItem item);
        void UpdateLastOrderItem(IAxisItem item);
        /// <summary>
        /// Returns a ValidationHelper rather than a simple flag.
        /// </summary>
        ValidationHelper Validate();
        Task<IList<IBaseOperationDetails>> PreparePaymentData();
        Task<IList<IBaseOperationDetails>> PrepareStorageData();
        /// <summary>
        /// SaveStockData adds each of these records to the store repository and removes it from the
        /// list once the add succeeds.
        /// </summary>
        IList<IBaseStore> GetNonSyncronizedStockData();
        /// <summary>
        /// SaveStockData deletes each of these records and removes it from the list once the delete
        /// succeeds.
        /// </summary>
        IList<IBaseStore> GetAccountedStockData();
        void RefreshStockData();
    }
}
