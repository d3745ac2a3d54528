// Stands in for the terminal-session contract of the card-terminal driver library.
using System;
using Common.Interfaces;

namespace PinPadService.Interfaces
{
    /// <summary>
    /// A card terminal session.
    /// </summary>
    public interface IPinPadService : IDisposable
    {
        /// <summary>True when the terminal prints its own slips.</summary>
        bool HasPrinter { get; }

        /// <summary>True when the terminal answers.</summary>
        bool IsPinPadConnection();

        /// <summary>Asks the terminal to take a card payment of the amount.</summary>
        IBaseTransaction MakePayment(decimal amount);

        /// <summary>The last transaction.</summary>
        IBaseTransaction GetLastTransaction();

        /// <summary>The transactions since the last end of day.</summary>
        IBaseTransaction[] GetAllTransactions();

        /// <summary>Closes the day and returns its transactions.</summary>
        IBaseTransaction[] EndOfDay();

        /// <summary>Ends the exchange with the terminal.</summary>
        void Disconnect();
    }
}
