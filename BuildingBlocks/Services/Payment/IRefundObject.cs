using System;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// The payment of a refund, with the data of the refunded sale.
    /// </summary>
    public interface IRefundObject : IPaymentObject
    {
        /// <summary>
        /// Fiscal memory number of the sale.
        /// </summary>
        string FiscalMemoryNumber { get; }

        /// <summary>
        /// Serial number of the device that printed the sale.
        /// </summary>
        string FiscalSerialNumber { get; }

        /// <summary>
        /// Operator number of the sale.
        /// </summary>
        string OperatorNumber { get; }

        /// <summary>
        /// Sale number.
        /// </summary>
        ulong SaleNumber { get; }

        /// <summary>
        /// Receipt number of the sale.
        /// </summary>
        ulong ReceiptNumber { get; }

        /// <summary>
        /// Receipt date of the sale.
        /// </summary>
        DateTime ReceiptDate { get; }

        /// <summary>
        /// Reason of the refund.
        /// </summary>
        ERefundReasons RefundReason { get; }

        /// <summary>
        /// Unique sale number of the refund.
        /// </summary>
        string RefundUSN { get; }
    }
}
