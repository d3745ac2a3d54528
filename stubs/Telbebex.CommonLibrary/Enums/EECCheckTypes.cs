// Replaces the receipt-type enum of the maker's common library: the union of the names the parts use.
// None is 0: the device service compares default(EECCheckTypes) with None.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of receipts and reports a cash register issues.
    /// </summary>
    public enum EECCheckTypes
    {
        None = 0,
        SalesReceipt,
        RefundReceipt,
        AdjustmentSalesReceipt,
        AdjustmentRefundReceipt,
        UnfiscalSalesReceipt,
        DeferredUnfiscalSalesReceipt,
        BankNote,
        CashIn,
        CashOut,
        TextDocument,
        XReport,
        ZReport,
        CheckReport,
        DailyReportZ,
        DailyReportX,
        DuplicateReceipt,
        DepositCash,
        CurrentMonthlyReport,
        FiscalCheck,
        NonfiscalCheck,
        RefundCheck,
        DuplicateCopy,
        SummaryMonthReport,
        Sale,
        NoFiscalReceipt,
        Refund,
        PreviousMonthlyReport
    }
}
