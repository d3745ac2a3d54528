using System.ComponentModel;

namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Reason for a refund receipt; the description is the label's translation key.
    /// </summary>
    public enum ERefundReasons
    {
        [Description("strMoneyReturn")]
        MoneyReturn,
        [Description("strOperatorError")]
        OperatorError,
        [Description("strGoodsReturn")]
        GoodsReturn
    }
}
