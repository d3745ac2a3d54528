using System;
using System.Collections.Generic;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// Result of a fiscal device command (receipt, report, cash in/out).
    /// </summary>
    public interface IFiscalResult
    {
        /// <summary>
        /// Whether the data was fiscalized.
        /// </summary>
        bool IsDataFiscalizedSuccessful { get; }

        /// <summary>
        /// Lines of the receipt.
        /// </summary>
        IList<IBaseOperationDetails> Items { get; }

        /// <summary>
        /// Login of the operator on the device.
        /// </summary>
        string FiscalLogin { get; }

        /// <summary>
        /// Password of the operator on the device.
        /// </summary>
        string FiscalPassword { get; }

        /// <summary>
        /// Serial number of the fiscal device.
        /// </summary>
        string FiscalNumber { get; }

        /// <summary>
        /// Number of the fiscal memory.
        /// </summary>
        string FiscalMemoryNumber { get; }

        /// <summary>
        /// Operator code.
        /// </summary>
        string OperatorCode { get; }

        /// <summary>
        /// Payment type of the receipt.
        /// </summary>
        EPaymentTypes PaymentType { get; }

        /// <summary>
        /// Unique sale number.
        /// </summary>
        ulong UniqueSaleNumber { get; }

        /// <summary>
        /// Type of the receipt.
        /// </summary>
        EECCheckTypes ReceiptType { get; }

        /// <summary>
        /// Number of the receipt.
        /// </summary>
        ulong ReceiptNumber { get; }

        /// <summary>
        /// Date of the receipt.
        /// </summary>
        DateTime ReceiptDate { get; }

        /// <summary>
        /// Total of the receipt.
        /// </summary>
        decimal ReceiptAmount { get; }

        /// <summary>
        /// Address to verify the receipt at.
        /// </summary>
        string VerificationUrl { get; }

        /// <summary>
        /// Error of the device, or null.
        /// </summary>
        Exception ErrorDescription { get; }
    }
}
