/*
 * Turns a payment-terminal execution result into the shared terminal result model. The raw
 * transaction data and the exception are always copied. Card number, date, transaction,
 * authorization and reference numbers are read only when print data is present; otherwise they
 * keep the constructor's defaults.
 */
using BuildingBlocks.Services.Payment;
using Telbebex.DeviceService.Helpers;
using PrinterService.Models;

namespace Infrastructure.Models.Payment
{
    public class POSTerminalResultModel : IPOSTerminalResult
    {
        /// <summary>
        /// TransactionDate starts as the local current time, so a result without print data reports
        /// the moment the model was created.
        /// </summary>
        public POSTerminalResultModel()
        {
            CardNumber = string.Empty;
            TransactionDate = DateTime.Now;
            TransactionNumber = string.Empty;
            ErrorDescription = null;
        }

        public string CardNumber { get; private set; }
        public bool IsSucceed { get; internal set; }
        public DateTime TransactionDate { get; private set; }
        public string TransactionNumber { get; private set; }
        public string AutorizationCode { get; private set; }
        public string ReferenceNumber { get; private set; }
        public object BaseTransactionData { get; private set; }
        public Exception ErrorDescription { get; internal set; }

        public static explicit operator POSTerminalResultModel(POSTerminalExecutionResult pOSTerminalResult)
        {
            POSTerminalResultModel result = new()
            {
                BaseTransactionData = pOSTerminalResult.LastTransactionData,
                ErrorDescription = pOSTerminalResult.ResultException
            };

            // This branch also reads IsSucceed from LastTransactionData. Outside it, IsSucceed
            // stays false and AutorizationCode and ReferenceNumber stay null.
            if (pOSTerminalResult.LastPrintData != null)
            {
                result.IsSucceed = pOSTerminalResult.LastTransactionData.IsSucceed;

                TransactionPrintData printData = new(pOSTerminalResult.LastPrintData, "1", "1");
                result.CardNumber = printData.CardNumber;
                result.TransactionDate = printData.TransactionDateTime;
                // The transaction number is stored as text.
                result.TransactionNumber = printData.TransactionNumber.ToString();
                result.AutorizationCode = printData.AutorizationCode;
                result.ReferenceNumber = printData.ReferenceNumber;
            }

            return result;
        }
    }
}
