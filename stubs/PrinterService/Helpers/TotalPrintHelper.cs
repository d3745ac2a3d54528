// Stands in for the payment-line helper of the printer driver library.
using PrinterService.Enums;

namespace PrinterService.Helpers
{
    /// <summary>
    /// One payment line of a receipt.
    /// </summary>
    public class TotalPrintHelper
    {
        public TotalPrintHelper(decimal amount, PaymentEnum paymentType, string paymentName)
        {
            Amount = amount;
            PaymentType = paymentType;
            PaymentName = paymentName;
        }

        public decimal Amount { get; }
        public PaymentEnum PaymentType { get; }
        public string PaymentName { get; }
    }
}
