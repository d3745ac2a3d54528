/*
 * A document issued for an operation header. Deleting that header deletes its documents by
 * cascade. The context indexes DocumentType and DocumentNumber together, without uniqueness.
 */
using System;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Entities
{
    /// <summary>
    /// A document row, issued for an operation.
    /// </summary>
    public class Document : IBaseDocument
    {
        public int Id { get; set; }

        /// <summary>
        /// Required: the column is not nullable, so every document belongs to an operation header.
        /// </summary>
        public int OperationHeaderId { get; set; }
        public OperationHeader OperationHeader { get; set; }

        public EDocumentTypes DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public string? SourceDocumentNumber { get; set; }
        public DateTime SourceDocumentDate { get; set; }
        public DateTime TaxDate { get; set; }
        public string? DealPlace { get; set; }
        public string? DealDescription { get; set; }
        public string? Note { get; set; }
        public string? RecipientName { get; set; }
        public string? CreatorName { get; set; }
    }
}
