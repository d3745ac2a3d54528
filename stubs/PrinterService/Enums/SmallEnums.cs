// Stands in for small enums of the printer driver library: cash movements, text encodings and refund reasons.
namespace PrinterService.Enums
{
    /// <summary>
    /// Direction of a cash movement.
    /// </summary>
    public enum MoneyTransferEnum
    {
        Deposit,
        Withdrawal
    }

    /// <summary>
    /// Text encoding of the link.
    /// </summary>
    public enum EncodingEnum
    {
        UTF8,
        CYRILLIC1251
    }

    /// <summary>
    /// Why a sale is refunded.
    /// </summary>
    public enum RefundReasonEnum
    {
        MoneyReturn,
        OperatorError,
        GoodsReturn
    }
}
