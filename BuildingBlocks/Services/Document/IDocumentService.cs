using System;
using System.Collections.Generic;
using System.IO;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Services.Document
{
    /// <summary>
    /// Builds printable documents (invoices, notes, receipts, protocols, reports) as PDF.
    /// </summary>
    public interface IDocumentService : IDisposable
    {
        /// <summary>
        /// Items table of the document.
        /// </summary>
        ITable ItemsData { get; set; }

        /// <summary>
        /// Widths of the items table's columns.
        /// </summary>
        double[] ItemsTableColumnsWidth { get; set; }

        /// <summary>
        /// Customer of the document.
        /// </summary>
        IBasePartner CustomerData { set; }

        /// <summary>
        /// Description of the document.
        /// </summary>
        IDocumentModel DocumentDescription { set; }

        /// <summary>
        /// Page of the document.
        /// </summary>
        IPageParameters PageParameters { get; set; }

        /// <summary>
        /// Adds a VAT record (summed with a record of the same rate).
        /// </summary>
        void AddNewVATRecord(IVATRecord vAT);

        /// <summary>
        /// Builds a report.
        /// </summary>
        bool GenerateReport();

        /// <summary>
        /// Builds an invoice.
        /// </summary>
        bool GenerateInvoice(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a credit note.
        /// </summary>
        bool GenerateCreditNote(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a debit note.
        /// </summary>
        bool GenerateDebitNote(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a proforma invoice.
        /// </summary>
        bool GenerateProformInvoice(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a sale receipt.
        /// </summary>
        bool GenerateSaleReceipt(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a delivery receipt.
        /// </summary>
        bool GenerateDeliveryReceipt(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a refund protocol.
        /// </summary>
        bool GenerateRefundProtocol(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Builds a stock-taking protocol.
        /// </summary>
        bool GenerateStockTakingProtocol(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single);

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        ESaveFileStatuses SaveDocument(string path);

        /// <summary>
        /// Renders the pages of the document as images.
        /// </summary>
        List<Stream> ConvertDocumentToImageList();
    }
}
