using System;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A document issued for an operation (invoice, proforma invoice, debit or credit note...).
    /// </summary>
    public interface IBaseDocument
    {
        EDocumentTypes DocumentType { get; }
        string DocumentNumber { get; }
        DateTime DocumentDate { get; }
        string SourceDocumentNumber { get; }
        DateTime SourceDocumentDate { get; }
        DateTime TaxDate { get; }
        string DealPlace { get; }
        string DealDescription { get; }
        string Note { get; }
        string RecipientName { get; }
        string CreatorName { get; }
    }
}
