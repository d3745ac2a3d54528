// Replaces the document-type enum of the maker's common library. The order matters: 004 gives
// bank and deal details to every type up to CreditNote.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of document.
    /// </summary>
    public enum EDocumentTypes
    {
        Invoice = 1,
        dtInvoice = Invoice,
        DebitNote = 2,
        CreditNote = 3,
        ProformaInvoice = 4,
        ProForm = ProformaInvoice,
        SaleReceipt = 5,
        DeliveryReceipt = 6,
        RefundProtocol = 7,
        StockTakingProtocol = 8,
        Report = 9
    }
}
