/*
 * Collects what a sale payment needs: ordered and stored items, payment type, received amount and
 * customer. The terminal result, fiscal result and account number are added later through setters
 * called after each step. The receipt number string in USN is derived from the fiscal result each
 * time it is read.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Payment;
using Infrastructure.Models.BaseModels;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;

namespace Infrastructure.Models.Payment
{
    public class PaymentObject : IPaymentObject
    {
        public PaymentObject(IList<IBaseOperationDetails> orderList, IList<IBaseOperationDetails> storageList, EPaymentTypes paymentType, decimal receivedAmount, IBasePartner customer)
        {
            OrderList = orderList;
            StorageList = storageList;
            PaymentType = paymentType;
            ReceivedAmount = receivedAmount;
            Customer = customer;
        }

        /// <summary>
        /// Works like the full constructor but uses an empty storage list, so StorageList is never
        /// null from this overload.
        /// </summary>
        public PaymentObject(IList<IBaseOperationDetails> orderList, EPaymentTypes paymentType, decimal receivedAmount, IBasePartner customer)
        {
            OrderList = orderList;
            StorageList = new List<IBaseOperationDetails>();
            PaymentType = paymentType;
            ReceivedAmount = receivedAmount;
            Customer = customer;
        }


        public IList<IBaseOperationDetails> OrderList { get; private set; }
        public IList<IBaseOperationDetails> StorageList { get; private set; }
        public EPaymentTypes PaymentType { get; private set; }
        public decimal ReceivedAmount { get; private set; }
        public IBasePartner Customer { get; private set; }       
        public IPOSTerminalResult TransactionData { get; private set; }
        public IFiscalResult FiscalResult { get; private set; }
        /// <summary>
        /// USN is recomputed on every read from FiscalResult's fiscal number, operator code and
        /// unique sale number. Before SetFiscalResult, or after it is given null, it returns an
        /// empty string.
        /// </summary>
        public string USN { get => FiscalResult != null ? DeviceHelper.GetFullReceiptNumber(
                                                            fiscalRegisterNumber: FiscalResult.FiscalNumber,
                                                            operatorNumber: FiscalResult.OperatorCode,
                                                            receiptNumber: FiscalResult.UniqueSaleNumber) :
                                                            string.Empty; }
        public long Acct { get; private set; }
        /// <summary>
        /// This flag has a public setter, while the other state changes only through the Set
        /// methods.
        /// </summary>
        public bool FiscalPrintingSkipedByClient { get; set; }

        public void SetTransactionData(IPOSTerminalResult terminalResult) => TransactionData = terminalResult;

        public void SetFiscalResult(IFiscalResult fiscalResult) => FiscalResult = fiscalResult;

        public void SetAcct(long acct) => Acct = acct;
    }
}
