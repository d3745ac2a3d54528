// Stands in for the transaction model of the card-terminal driver library.
using System;
using Common.Interfaces;

namespace PinPadService.Models
{
    /// <summary>
    /// A card transaction and what its slip prints.
    /// </summary>
    public class Transaction : IBaseTransaction, ITransactionPrintData
    {
        public bool IsSucceed { get; set; }
        public string CardNumber { get; set; }
        public DateTime TransactionDateTime { get; set; }
        public ulong TransactionNumber { get; set; }
        public string AutorizationCode { get; set; }
        public string ReferenceNumber { get; set; }
        public decimal Amount { get; set; }
        public string TerminalID { get; set; }
    }
}
