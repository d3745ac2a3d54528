// Replaces the payment-type enum of the maker's common library. The members are the union of the
// names the parts use; no two share a value (005 PaymentTypesHelper keys a dictionary by value).
// 1..9 follow the AxisCloud codes that 007 checks with Enum.IsDefined.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of payment.
    /// </summary>
    public enum EPaymentTypes
    {
        Unknown = 0,
        Cash = 1,
        Card = 2,
        Check = 3,
        Coupon = 4,
        OnCredit = 5,
        BankTransfer = 6,
        PayingCash = 7,
        Extern = 8,
        OwnAccountTransfer = 9,
        Credit = 10,
        Debit = 11,
        /// <summary>
        /// Transfer to a financial transaction (the first letter is a Cyrillic "Т", as the callers spell it).
        /// </summary>
        ТransferTo_FinTransaction = 12,
        Another = 13,
        Voucher = 14,
        Points = 15,
        PayOut = 16,
        OTHER = 17,
        Cheque = 18,
        Certificate = 19,
        Bank = 20,
        QR = 21,
        Invetory = 22,
        InCash = 23,
        ByCard = 24,
        Cash2 = 25,
        Cash3 = 26,
        BankNote = 27
    }
}
