// Replaces the operation-type enum of the maker's common library. Several names the parts use for
// one operation are value aliases: the view models pass (EOperTypes)1, 2 and 34 and the stages and
// settings match them under their other names.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of operation.
    /// </summary>
    public enum EOperTypes
    {
        Purchase = 1,
        PurchaseWaybill = Purchase,
        PurchaseDocument = Purchase,
        optAcceptance = Purchase,

        Sale = 2,
        SaleWaybill = Sale,
        SaleDocument = Sale,
        otClientInvoice = Sale,
        Sales = Sale,
        SaleOperation = Sale,
        TradeGoodsSale = Sale,

        StockTaking = 3,
        StockAudit = StockTaking,
        RevisionSurplus = StockTaking,
        otStockTakeProtocol = StockTaking,
        optInventory = StockTaking,
        AssessmentSale = StockTaking,

        Purchase_BackReceipt = 4,
        Purchase_ReturnedCash = 5,
        Return_BackReceipt = 6,
        SaleReport_Want_23115 = 7,
        Electronic_Payment = 8,
        SalesSRV = 9,
        OutputMoney = 10,
        Payout = 11,
        Invoice = 12,

        OutInvoice = 13,
        otOutcome = OutInvoice,
        OUTCOMING_INVOICE = OutInvoice,

        Refund = 34,
        otClientReturn = Refund,
        RefundSale = Refund,
        TradeGoodsRefund = Refund,
        RefundReceipt = Refund,
        Return = Refund
    }
}
