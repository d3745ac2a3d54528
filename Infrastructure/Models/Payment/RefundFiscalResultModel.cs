/*
 * Extends the fiscal result with the refund's own device numbers, receipt number, date and reason.
 * Because the constructor is private, two factory methods are the only way to build one.
 * CreateInstance maps a device response whose receipt data is refund data. CreateDefaultInstance
 * builds the model from stored sale data without a device response. Base-class defaults run before
 * the refund defaults.
 */
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Payment;
using Infrastructure.Extensions;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;
using PrinterService.Models;

namespace Infrastructure.Models.Payment
{
    public class RefundFiscalResultModel : FiscalResultModel, IRefundFiscalResult
    {
        /// <summary>
        /// This runs after the base constructor, so success is true and the operator code is "1"
        /// before the factories overwrite fields. RefundReceiptDate starts as the local current
        /// time.
        /// </summary>
        private RefundFiscalResultModel()
        {
            RefundFiscalNumber = string.Empty;
            RefundFiscalMemoryNumber = string.Empty;
            RefundReceiptNumber = 0;
            RefundReceiptDate = DateTime.Now;
        }


        public ERefundReasons RefundReason { get; private set; }

        public string RefundFiscalNumber { get; private set; }

        public string RefundFiscalMemoryNumber { get; private set; }

        public ulong RefundReceiptNumber { get; private set; }

        public DateTime RefundReceiptDate { get; private set; }

        /// <summary>
        /// Создать инстанс объекта на основании ответа ПФУ
        /// </summary>
        public static RefundFiscalResultModel CreateInstance(FiscalExecutionResult executionResult)
        {
            // Any other receipt data, including null, reaches the NotImplementedException below.
            if (executionResult.ReceiptData != null && executionResult.ReceiptData is RefundData<ItemPrintData> printDataRefund)
            {
                // The refund device numbers come from the same response as FiscalNumber and
                // FiscalMemoryNumber, so both pairs match. The refund receipt number is parsed
                // from text, e.g. "125" becomes 125; text that is not a non-negative integer
                // within ulong range makes ulong.Parse throw. The payment type comes from the
                // first TotalAmounts entry only.
                return new RefundFiscalResultModel
                {
                    FiscalNumber = executionResult.DeviceNumber,
                    FiscalMemoryNumber = executionResult.FiscalMemoryNumber,
                    FiscalLogin = printDataRefund.UserNumber,
                    FiscalPassword = printDataRefund.UserPassword,
                    OperatorCode = printDataRefund.UserCode,
                    PaymentType = printDataRefund.TotalAmounts.FirstOrDefault().PaymentType.Convert(),
                    UniqueSaleNumber = printDataRefund.OperationNumber,
                    VerificationUrl = printDataRefund.VerificationUrl,
                    Items = GetItems(printDataRefund.Items),
                    ReceiptType = executionResult.ReceiptType,
                    ReceiptNumber = executionResult.ReceiptNumber,
                    ReceiptDate = executionResult.DocumentDateTime,
                    RefundFiscalNumber = executionResult.DeviceNumber,
                    RefundFiscalMemoryNumber = executionResult.FiscalMemoryNumber,
                    RefundReceiptNumber = ulong.Parse(printDataRefund.ReceiptNumber),
                    RefundReceiptDate = printDataRefund.ReceiptDate,
                    ReceiptAmount = executionResult.TotalReceipt,
                    RefundReason = printDataRefund.Reason.Convert(),
                    ErrorDescription = executionResult.ResultException                    
                };
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Создать инстанс объекта на основании данных о продаже
        /// </summary>
        public static RefundFiscalResultModel CreateDefaultInstance(string saleFiscalSerialNumber, string saleFiscalMemoryNumber,
                                                                    string saleOperatorCode, ulong saleNumber, DateTime saleReceiptDate,
                                                                    IList<IBaseOperationDetails> items, ERefundReasons refundReason,
                                                                    ulong refundReceiptNumber)
        {
            // A freshly constructed response supplies the refund-side device numbers, date and
            // exception, i.e. whatever defaults FiscalExecutionResult sets.
            FiscalExecutionResult defaultResult = new();

            // Sale data fills the base fields: ReceiptNumber and UniqueSaleNumber are both set to
            // saleNumber, and ReceiptType is fixed to RefundCheck. PaymentType is the enum's zero
            // value and the credentials are empty. ReceiptAmount is the sum of the item amounts,
            // e.g. 10.00 and 5.50 give 15.50, and an empty list gives 0.
            return new RefundFiscalResultModel
            {
                FiscalNumber = saleFiscalSerialNumber,
                FiscalMemoryNumber = saleFiscalMemoryNumber,
                FiscalLogin = String.Empty,
                FiscalPassword = string.Empty,
                OperatorCode = saleOperatorCode,
                PaymentType = 0,
                UniqueSaleNumber = saleNumber,
                VerificationUrl = string.Empty,
                Items = items,
                
                ReceiptNumber = saleNumber,
                ReceiptDate = saleReceiptDate,
                ReceiptType = EECCheckTypes.RefundCheck,

                RefundFiscalNumber = defaultResult.DeviceNumber,
                RefundFiscalMemoryNumber = defaultResult.FiscalMemoryNumber,
                RefundReceiptNumber = refundReceiptNumber,
                RefundReceiptDate = defaultResult.DocumentDateTime,
                ReceiptAmount = items.Sum(i => i.Amount),
                RefundReason = refundReason,
                ErrorDescription = defaultResult.ResultException
            };
        }
    }
}
