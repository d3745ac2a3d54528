using System;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Document
{
    /// <summary>
    /// Description (header data) of a printed document.
    /// </summary>
    public interface IDocumentModel : ICasting<IDocumentModel>
    {
        /// <summary>
        /// Operation the document is made of.
        /// </summary>
        IBaseOperationHeader Source { get; }

        /// <summary>
        /// Type of the document.
        /// </summary>
        EDocumentTypes DocumentType { get; }

        /// <summary>
        /// Number of the document.
        /// </summary>
        string DocumentNumber { get; }

        /// <summary>
        /// Date of the document.
        /// </summary>
        DateTime DocumentDate { get; }

        /// <summary>
        /// Original or copy.
        /// </summary>
        EDocumentAuthenticities DocumentAuthenticity { get; }

        /// <summary>
        /// Title of the document.
        /// </summary>
        string DocumentDescription { get; }

        /// <summary>
        /// Note.
        /// </summary>
        string Note { get; }

        /// <summary>
        /// Number of the source document (credit and debit notes).
        /// </summary>
        string SourceDocumentNumber { get; }

        /// <summary>
        /// Date of the source document.
        /// </summary>
        DateTime SourceDocumentDate { get; }

        /// <summary>
        /// Payment type.
        /// </summary>
        EPaymentTypes PaymentType { get; }

        /// <summary>
        /// Reason of the deal.
        /// </summary>
        string DealReason { get; }

        /// <summary>
        /// Tax event date.
        /// </summary>
        DateTime TaxDate { get; }

        /// <summary>
        /// Place of the deal.
        /// </summary>
        string DealPlace { get; }

        /// <summary>
        /// Description of the deal.
        /// </summary>
        string DealDescription { get; }

        /// <summary>
        /// Name of the recipient.
        /// </summary>
        string RecipientName { get; }

        /// <summary>
        /// Name of the creator.
        /// </summary>
        string CreatorName { get; }

        /// <summary>
        /// Total of the document.
        /// </summary>
        decimal DocumentSum { get; }

        /// <summary>
        /// Marks the document as original or copy.
        /// </summary>
        void SetDocumentAuthenticity(EDocumentAuthenticities authenticity);
    }
}
