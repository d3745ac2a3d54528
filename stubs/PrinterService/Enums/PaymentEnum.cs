// Stands in for the payment enum of the printer driver library: the device's payment slots
// (type0 is cash) and the named payments. The named payments that stand for a slot share its value, so
// a receipt paid through a slot (005 PaymentTypesHelper) converts back in 004 EnumsExtensions.Convert(PaymentEnum).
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
        PaymentCash = type0,
        PaymentByCard = type1,
        Other = type2,
        PaymentAccount = type3,
        PaymentByDebitCreditCard = type4,
        PaymentByBankCheck = type5,
        PaymentCheck = type6,
        PaymentByCreditCard,
        PaymentByPoint
    }
}
