using System;

namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// Result of a card (POS) terminal transaction.
    /// </summary>
    public interface IPOSTerminalResult
    {
        /// <summary>
        /// Masked card number.
        /// </summary>
        string CardNumber { get; }

        /// <summary>
        /// Whether the transaction succeeded.
        /// </summary>
        bool IsSucceed { get; }

        /// <summary>
        /// Date of the transaction.
        /// </summary>
        DateTime TransactionDate { get; }

        /// <summary>
        /// Number of the transaction.
        /// </summary>
        string TransactionNumber { get; }

        /// <summary>
        /// Authorization code.
        /// </summary>
        string AutorizationCode { get; }

        /// <summary>
        /// Reference number.
        /// </summary>
        string ReferenceNumber { get; }

        /// <summary>
        /// Data of the transaction as the terminal gave it.
        /// </summary>
        object BaseTransactionData { get; }

        /// <summary>
        /// Error of the terminal, or null.
        /// </summary>
        Exception ErrorDescription { get; }
    }
}
