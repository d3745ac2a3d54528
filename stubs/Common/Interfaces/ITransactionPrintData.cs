// Stands in for the printable card-transaction contract of the device-common library.
using System;

namespace Common.Interfaces
{
    /// <summary>
    /// What a card slip prints about a transaction.
    /// </summary>
    public interface ITransactionPrintData
    {
        /// <summary>Masked card number.</summary>
        string CardNumber { get; }

        /// <summary>When the transaction was made.</summary>
        DateTime TransactionDateTime { get; }

        /// <summary>Number of the transaction in the terminal.</summary>
        ulong TransactionNumber { get; }

        /// <summary>Authorisation code.</summary>
        string AutorizationCode { get; }

        /// <summary>Reference number.</summary>
        string ReferenceNumber { get; }

        /// <summary>Amount of the transaction.</summary>
        decimal Amount { get; }

        /// <summary>Terminal id.</summary>
        string TerminalID { get; }
    }
}
