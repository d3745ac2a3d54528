using System.Collections.Generic;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// The payment of an operation as it goes down the payment chain.
    /// </summary>
    public interface IPaymentObject
    {
        /// <summary>
        /// Lines of the order.
        /// </summary>
        IList<IBaseOperationDetails> OrderList { get; }

        /// <summary>
        /// Stock movements of the order.
        /// </summary>
        IList<IBaseOperationDetails> StorageList { get; }

        /// <summary>
        /// Payment type.
        /// </summary>
        EPaymentTypes PaymentType { get; }

        /// <summary>
        /// Amount received from the customer.
        /// </summary>
        decimal ReceivedAmount { get; }

        /// <summary>
        /// Customer.
        /// </summary>
        IBasePartner Customer { get; }

        /// <summary>
        /// Card terminal result.
        /// </summary>
        IPOSTerminalResult TransactionData { get; }

        /// <summary>
        /// Fiscal device result.
        /// </summary>
        IFiscalResult FiscalResult { get; }

        /// <summary>
        /// Unique sale number.
        /// </summary>
        string USN { get; }

        /// <summary>
        /// Number of the saved operation.
        /// </summary>
        long Acct { get; }

        /// <summary>
        /// Whether the user skipped fiscal printing.
        /// </summary>
        bool FiscalPrintingSkipedByClient { get; set; }

        /// <summary>
        /// Sets the card terminal result.
        /// </summary>
        void SetTransactionData(IPOSTerminalResult terminalResult);

        /// <summary>
        /// Sets the fiscal device result.
        /// </summary>
        void SetFiscalResult(IFiscalResult fiscalResult);

        /// <summary>
        /// Sets the number of the saved operation.
        /// </summary>
        void SetAcct(long acct);
    }
}
