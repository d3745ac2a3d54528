using System;
using System.ComponentModel;

namespace Telbebex.ExchangeDataService.Enums.DeltaPro
{
    /// <summary>
    /// Types of documents in DeltaPro.
    /// </summary>
    [Flags]
    public enum EDocumentTypes
    {
        /// <summary>
        /// Represent the document type invoice.
        /// </summary>
        [Description ("Ф-ра")]
        Invoice = 0,

        /// <summary>
        /// Represent the document type debit note.
        /// </summary>
        [Description ("ДИ")]
        DebitNote = 1,

        /// <summary>
        /// Represent the document type credit note.
        /// </summary>
        [Description ("КИ")]
        CreditNote = 2,

        /// <summary>
        /// Represent the document type customs declaration.
        /// </summary>
        [Description ("МД")]
        СustomsDeclaration = 3,

        /// <summary>
        /// Represent the document type protocol.
        /// </summary>
        [Description ("Прот")]
        Protocol = 4,

        /// <summary>
        /// Represent the document type sale report.
        /// </summary>
        [Description ("ОП")]
        SaleReport = 5,

        /// <summary>
        /// Represent the document type sale report for special tax order.
        /// </summary>
        [Description ("ОПС")]
        SaleReportForSpecialTaxOrder = 6,

        /// <summary>
        /// Represent the document type cash receipt.
        /// </summary>
        [Description ("ПКО")]
        CashReceipt = 7,

        /// <summary>
        /// Represent the document type account cash warrant.
        /// </summary>
        [Description ("РКО")]
        AccountCashWarrant = 8,

        /// <summary>
        /// Represent the document type memorial order.
        /// </summary>
        [Description ("МО")]
        MemorialOrder = 9,

        /// <summary>
        /// Represent the document type bаnk statement.
        /// </summary>
        [Description ("ББ")]
        BаnkStatement = 10,

        /// <summary>
        /// Represent the document type payment order.
        /// </summary>
        [Description ("ПН")]
        PaymentOrder = 11,

        /// <summary>
        /// Represent the document type other document.
        /// </summary>
        [Description ("Д-ги")]
        OtherDocument = 12
    }
}
