/*
 * Describes a document as shown in the documents table. It exposes its issue state, operation
 * number and date, client contact fields, and amount and dates as strings. Separate Update methods
 * change the number, dates, deal place and description, recipient, creator, or all fields at once
 * from another document.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Telbebex.CommonLibrary.Enums;
using System;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisDocument : IBaseDocument
    {
        bool IsDocumentIssued { get; }

        /// <summary>Gets or sets whether the document's details are shown in the documents table.</summary>
        bool IsDetailsVisible { get; set; }

        long OperationNumber { get; }
        DateTime OperationDate { get; }

        string ClientName { get; }
        string ClientCity { get; }
        string ClientAddress { get; }
        string ClientPhone { get; }

        /// <summary>
        /// Amount and DocumentDateString are strings, ready to be shown as they stand.
        /// </summary>
        string Amount { get; }
        string InterimDocumentNumber { get; }

        string DocumentDateString { get; }

        void UpdateDocumentNumber(string docNumber);
        void UpdateDocumentDate(DateTime date);
        void UpdateTaxDate(DateTime date);
        void UpdateDealPlace(string place);
        void UpdateDealDescription(string description);
        void UpdateRecipientName(string recipient);
        void UpdateCreatorName(string drafter);
        /// <summary>
        /// Takes every document field from another IBaseDocument in one call.
        /// </summary>
        void UpdateDocumentData(IBaseDocument document);
    }
}
