using System;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// Result of printing a refund receipt, with the data of the refunded sale.
    /// </summary>
    public interface IRefundFiscalResult : IFiscalResult
    {
        /// <summary>
        /// Reason of the refund.
        /// </summary>
        ERefundReasons RefundReason { get; }

        /// <summary>
        /// Serial number of the device that printed the sale.
        /// </summary>
        string RefundFiscalNumber { get; }

        /// <summary>
        /// Fiscal memory number of the sale.
        /// </summary>
        string RefundFiscalMemoryNumber { get; }

        /// <summary>
        /// Receipt number of the sale.
        /// </summary>
        ulong RefundReceiptNumber { get; }

        /// <summary>
        /// Receipt date of the sale.
        /// </summary>
        DateTime RefundReceiptDate { get; }
    }
}
