using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Stored operations with their lines.
    /// </summary>
    public interface IOperationHeaderRepository
    {
        /// <summary>
        /// Stores a new operation with its lines; returns the operation's id. The lines get their ids
        /// in the order they are listed.
        /// </summary>
        Task<int> AddOperationAsync(IBaseOperationHeader operation);

        /// <summary>
        /// The operation with this id and its lines, or null.
        /// </summary>
        Task<IBaseOperationHeader> GetOperationByIdAsync(int id);

        /// <summary>
        /// The operations (with their lines) dated within [from, to] whose number lies within
        /// [acctFrom, acctTo], ordered by number; a 0 bound of the numbers is open.
        /// </summary>
        Task<IList<IBaseOperationHeader>> GetOperationsAsync(DateTime from, DateTime to, long acctFrom, long acctTo);

        /// <summary>
        /// One more than the greatest operation number (1 when there is none).
        /// </summary>
        Task<long> GetNextAcctAsync();

        /// <summary>
        /// The price of the item's last delivery (purchase), or 0 when it was never delivered.
        /// </summary>
        decimal GetItemPrice(int itemId);

        /// <summary>
        /// The stored stock records (lots) of the item, oldest first.
        /// </summary>
        IList<IBaseStore> GetStockRecords(int itemId);

        /// <summary>
        /// The sale printed with this unique sale number and receipt number on this day, with its
        /// partner and lines; null when there is none.
        /// </summary>
        Task<IBaseOperationHeader> GetRefundData(string usn, long receiptNumber, DateTime receiptDate);

        /// <summary>
        /// The unique sale numbers of the operations recorded for the fiscal device with this serial
        /// number (an empty serial number: those recorded without a device).
        /// </summary>
        Task<IList<string>> GetUniqueSaleNumbersAsync(string fiscalDeviceSerialNumber);
    }
}
