// Stands in for the document-type enum of the printer driver library.
namespace PrinterService.Enums
{
    /// <summary>
    /// Documents a printer prints.
    /// </summary>
    public enum SupportedDocumentsEnum
    {
        NotDefined = 0,
        TransactionData,
        Sale,
        Return,
        CorrectionSale,
        CorrectionReturn,
        OringinalBIO,
        BIO,
        NonFiscalCheck,
        CashIn,
        CashOut,
        TextDocument,
        DailyMethodicalCounterIndexes,
        CheckReport,
        FiscalCheck
    }
}
