using System;
using System.Collections.Generic;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A stored operation (sale, delivery, refund, stock-taking): its number and date, the partner,
    /// the payment, the fiscal receipt data it was printed with and its lines.
    /// </summary>
    public interface IBaseOperationHeader
    {
        int Id { get; }
        EOperTypes OperType { get; }

        /// <summary>
        /// Operation number.
        /// </summary>
        long Acct { get; }
        DateTime Date { get; }
        IBasePartner Partner { get; }
        EPaymentTypes PaymentType { get; }
        decimal Amount { get; }

        /// <summary>
        /// Unique sale number of the fiscal receipt.
        /// </summary>
        string USN { get; }
        long ReceiptNumber { get; }
        string FiscalMemoryNumber { get; }
        string FiscalDeviceSerialNumber { get; }
        string Note { get; }

        IList<IBaseOperationDetails> Details { get; }
    }
}
