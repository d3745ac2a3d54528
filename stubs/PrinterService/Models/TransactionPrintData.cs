// Stands in for the card-slip model of the printer driver library.
using System;
using Common.Interfaces;

namespace PrinterService.Models
{
    /// <summary>
    /// A card-transaction slip; a missing transaction gives an empty slip.
    /// </summary>
    public class TransactionPrintData
    {
        public TransactionPrintData(ITransactionPrintData transaction, string userNumber, string userPassword)
        {
            UserNumber = userNumber;
            UserPassword = userPassword;
            if (transaction != null)
            {
                CardNumber = transaction.CardNumber;
                TransactionDateTime = transaction.TransactionDateTime;
                TransactionNumber = transaction.TransactionNumber;
                AutorizationCode = transaction.AutorizationCode;
                ReferenceNumber = transaction.ReferenceNumber;
                Amount = transaction.Amount;
                TerminalID = transaction.TerminalID;
            }
        }

        public string UserNumber { get; }
        public string UserPassword { get; }
        public string CardNumber { get; }
        public DateTime TransactionDateTime { get; }
        public ulong TransactionNumber { get; }
        public string AutorizationCode { get; }
        public string ReferenceNumber { get; }
        public decimal Amount { get; }
        public string TerminalID { get; }
    }
}
