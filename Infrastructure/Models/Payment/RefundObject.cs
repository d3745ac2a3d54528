/*
 * Describes a refund request: the items to refund, optional storage items, the customer, the
 * refund reason and the original sale's details. Those details are its fiscal memory number,
 * serial number, operator, sale number, USN, receipt number and date. Both constructors set the
 * payment type to cash and take the received amount from the sum of the order amounts. The
 * terminal result, fiscal result and account number are added later through setters. Setting a
 * fiscal result also derives RefundUSN, the receipt number of the refund itself.
 */
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Payment;
using Infrastructure.Models.BaseModels;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;

namespace Infrastructure.Models.Payment
{
    public class RefundObject : IRefundObject
    {
        /// <summary>
        /// Initializes new instance of refund object with payment
        /// </summary>         
        public RefundObject(IList<IBaseOperationDetails> orderList, IList<IBaseOperationDetails> storageList, IBasePartner customer,
                            string fiscalMemoryNumber, string fiscalSerialNumber, string operatorNumber, ulong saleNumber, 
                            string uSN, ulong receiptNumber, DateTime receiptDate, ERefundReasons refundReason)
        {
            OrderList = orderList;
            StorageList = storageList;
            // The payment type is cash regardless of how the original sale was paid.
            PaymentType = EPaymentTypes.Cash;
            // The received amount equals the total of the order lines, e.g. amounts 2, 4 and 6
            // give 12; an empty list gives 0.
            ReceivedAmount = orderList.Sum(o => o.Amount);
            Customer = customer;
            FiscalMemoryNumber = fiscalMemoryNumber;
            FiscalSerialNumber = fiscalSerialNumber;
            USN = uSN;
            OperatorNumber = operatorNumber;
            SaleNumber = saleNumber; 
            ReceiptNumber = receiptNumber;
            ReceiptDate = receiptDate;
            RefundReason = refundReason;
            // RefundUSN stays empty until SetFiscalResult receives a non-null result.
            RefundUSN = string.Empty;
        }

        /// <summary>
        /// Initializes new instance of refund object without payment
        /// </summary>         
        public RefundObject(IList<IBaseOperationDetails> orderList, IBasePartner customer, string fiscalMemoryNumber,
                            string fiscalSerialNumber, string operatorNumber, ulong saleNumber, string uSN, ulong receiptNumber,
                            DateTime receiptDate, ERefundReasons refundReason)
        {
            OrderList = orderList;
            // Without a storage list an empty one is used, so StorageList is never null from this
            // overload.
            StorageList = new List<IBaseOperationDetails>();
            PaymentType = EPaymentTypes.Cash;
            ReceivedAmount = orderList.Sum(o => o.Amount);
            Customer = customer;
            FiscalMemoryNumber = fiscalMemoryNumber;
            FiscalSerialNumber = fiscalSerialNumber;
            USN = uSN;
            OperatorNumber = operatorNumber;
            SaleNumber = saleNumber;
            ReceiptNumber = receiptNumber;
            ReceiptDate = receiptDate;
            RefundReason = refundReason;
            RefundUSN = string.Empty;
        }


        public string FiscalMemoryNumber { get; private set; }
        public string FiscalSerialNumber { get; private set; }
        public string OperatorNumber { get; private set; }
        public ulong SaleNumber { get; private set; }
        /// <summary>
        /// USN here is the original sale's value passed in, while RefundUSN identifies the refund
        /// receipt.
        /// </summary>
        public string USN { get; private set; }
        public ulong ReceiptNumber { get; private set; }
        public DateTime ReceiptDate { get; private set; }
        public ERefundReasons RefundReason { get; private set; }


        public IList<IBaseOperationDetails> OrderList { get; private set; }
        public IList<IBaseOperationDetails> StorageList { get; private set; }
        public IBasePartner Customer { get; private set; } 
        public EPaymentTypes PaymentType { get; private set; }
        public decimal ReceivedAmount { get; private set; }
        public IPOSTerminalResult TransactionData { get; private set; }
        public IFiscalResult FiscalResult { get; private set; }
        public string RefundUSN { get; private set; }
        public long Acct { get; private set; }
        public bool FiscalPrintingSkipedByClient { get; set; }


        public void SetTransactionData(IPOSTerminalResult terminalResult) => TransactionData = terminalResult;

        /// <summary>
        /// RefundUSN is computed only at this call, from the fiscal number, operator code and
        /// unique sale number. This differs from PaymentObject.USN, which is recomputed on every
        /// read. Passing null sets FiscalResult to null but keeps the previous RefundUSN.
        /// </summary>
        public void SetFiscalResult(IFiscalResult fiscalResult)
        {
            FiscalResult = fiscalResult;
            if(FiscalResult != null)
            {
                RefundUSN = DeviceHelper.GetFullReceiptNumber(fiscalRegisterNumber: FiscalResult.FiscalNumber,
                                                              operatorNumber: FiscalResult.OperatorCode,
                                                              receiptNumber: FiscalResult.UniqueSaleNumber);
            }
        }

        public void SetAcct(long acct) => Acct = acct;
    }
}
