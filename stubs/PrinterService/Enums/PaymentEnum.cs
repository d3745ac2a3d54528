// Stands in for the payment enum of the printer driver library: the device's payment slots
// (type0 is cash) and the named payments; every member has its own value.
namespace PrinterService.Enums
{
    /// <summary>
    /// Payment kinds a fiscal device records.
    /// </summary>
    public enum PaymentEnum
    {
        type0 = 0,
        type1,
        type2,
        type3,
        type4,
        type5,
        type6,
        PaymentCash,
        PaymentByCard,
        PaymentByCreditCard,
        PaymentByDebitCreditCard,
        PaymentByBankCheck,
        PaymentCheck,
        PaymentAccount,
        PaymentByPoint,
        Other
    }
}
