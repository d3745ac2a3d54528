// Stands in for the transaction exception of the card-terminal driver library.
using System;

namespace PinPadService.Models.Exceptions
{
    /// <summary>
    /// The terminal refused or could not make the transaction.
    /// </summary>
    public class PinPadTransactionError : Exception
    {
        public PinPadTransactionError(string message) : base(message)
        {
        }
    }
}
