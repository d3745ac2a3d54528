// Stand-in for the terminal sessions of the card-terminal driver library. No terminal is driven:
// every payment of a positive amount is approved with the next transaction number of the terminal,
// the transactions of the day are kept until the end of day, and each is written as a text file
// under Common.Helpers.DeviceJournal.Folder/<terminal>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;

namespace PinPadService
{
    /// <summary>
    /// A card terminal session that approves each payment.
    /// </summary>
    internal class StandInPinPadService : IPinPadService
    {
        private static readonly Dictionary<string, List<Transaction>> days = new Dictionary<string, List<Transaction>>();

        private readonly string terminal;

        internal StandInPinPadService(BasePinPadSettings settings)
        {
            terminal = "Terminal-" + (string.IsNullOrEmpty(settings.Settings.TerminalID) ? settings.Settings.PortName : settings.Settings.TerminalID).Replace(':', '_').Replace('/', '_');
        }

        public bool HasPrinter => false;

        public bool IsPinPadConnection() => true;

        public IBaseTransaction MakePayment(decimal amount)
        {
            if (amount <= 0)
            {
                throw new PinPadTransactionError("The amount must be greater than zero.");
            }

            long number = DeviceJournal.NextNumber(terminal, "transaction");
            var transaction = new Transaction
            {
                IsSucceed = true,
                Amount = amount,
                TransactionNumber = (ulong)number,
                TransactionDateTime = DateTime.Now,
                CardNumber = "************0000",
                AutorizationCode = number.ToString("000000"),
                ReferenceNumber = DateTime.Now.ToString("yyMMdd") + number.ToString("000000"),
                TerminalID = terminal,
            };
            lock (days)
            {
                Day.Add(transaction);
            }

            DeviceJournal.WriteDocument(terminal, "transaction-" + number.ToString("0000000"),
                string.Format(CultureInfo.InvariantCulture, "APPROVED {0:0.00} No {1} {2:dd.MM.yyyy HH:mm:ss}", amount, number, transaction.TransactionDateTime));
            return transaction;
        }

        public IBaseTransaction GetLastTransaction()
        {
            lock (days)
            {
                return Day.LastOrDefault() ?? throw new PinPadTransactionError("There is no transaction today.");
            }
        }

        public IBaseTransaction[] GetAllTransactions()
        {
            lock (days)
            {
                return Day.ToArray<IBaseTransaction>();
            }
        }

        public IBaseTransaction[] EndOfDay()
        {
            lock (days)
            {
                Transaction[] day = Day.ToArray();
                Day.Clear();
                DeviceJournal.WriteDocument(terminal, "end-of-day-" + DeviceJournal.NextNumber(terminal, "batch").ToString("0000"),
                    string.Format(CultureInfo.InvariantCulture, "END OF DAY {0} transactions {1:0.00}", day.Length, day.Sum(t => t.Amount)));
                return day;
            }
        }

        public void Disconnect()
        {
        }

        public void Dispose()
        {
        }

        private List<Transaction> Day
        {
            get
            {
                if (!days.TryGetValue(terminal, out List<Transaction> day))
                {
                    days[terminal] = day = new List<Transaction>();
                }

                return day;
            }
        }
    }
}
