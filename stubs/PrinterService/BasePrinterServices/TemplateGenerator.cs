// Stands in for the receipt-template engine of the printer driver library: the default templates.
// The name GenerateDefaultTemplateCollection is spelled with a Cyrillic "C" (U+0421), as the callers spell it.
using System.Collections.Generic;
using PrinterService.Enums;

namespace PrinterService.BasePrinterServices
{
    /// <summary>
    /// Default receipt templates.
    /// </summary>
    public static class TemplateGenerator
    {
        private static readonly string[] header =
        {
            "{PublisherName}",
            "{PublisherAddress}",
            "Tax No {PublisherTaxNumber}",
            "{PublisherObjectName}",
            "Operator {UserCode}",
        };

        private static readonly string[] lines =
        {
            "{Item.ItemName}",
            "  {Item.Quantity} x {Item.SinglePrice} = {Item.Price} {Item.VAT}",
        };

        private static readonly string[] payments =
        {
            "TOTAL {Total}",
            "{Payment.PaymentName} {Payment.Amount}",
            "CHANGE {Change}",
        };

        private static readonly string[] footer =
        {
            "No {DocumentNumber} {DocumentDateTime}",
            "Device {DeviceNumber} FM {FiscalMemoryNumber}",
        };

        /// <summary>
        /// The default template of each document the stand-in prints.
        /// </summary>
        public static IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> GenerateDefaultTemplateСollection()
        {
            return new Dictionary<SupportedDocumentsEnum, List<TemplateSemantic>>
            {
                { SupportedDocumentsEnum.FiscalCheck, Parse(header, new[] { "FISCAL RECEIPT" }, lines, payments, footer) },
                { SupportedDocumentsEnum.Return, Parse(header, new[] { "REFUND RECEIPT", "Sale {ReceiptNumber} of {ReceiptDate}", "Reason {Reason}" }, lines, payments, footer) },
                { SupportedDocumentsEnum.NonFiscalCheck, Parse(header, new[] { "NON-FISCAL RECEIPT" }, lines, payments, new[] { "No {DocumentNumber} {DocumentDateTime}" }) },
                { SupportedDocumentsEnum.TransactionData, Parse(new[] { "CARD PAYMENT", "Terminal {TerminalID}", "Card {CardNumber}", "Amount {Amount}", "Transaction {TransactionNumber} {TransactionDateTime}", "Authorisation {AutorizationCode}", "Reference {ReferenceNumber}" }) },
                { SupportedDocumentsEnum.CashIn, Parse(new[] { "CASH IN", "Operator {UserNumber}", "Amount {Amount}", "In drawer {Cash}" }, footer) },
                { SupportedDocumentsEnum.CashOut, Parse(new[] { "CASH OUT", "Operator {UserNumber}", "Amount {Amount}", "In drawer {Cash}" }, footer) },
                { SupportedDocumentsEnum.TextDocument, Parse(new[] { "{Text}" }) },
                { SupportedDocumentsEnum.DailyMethodicalCounterIndexes, Parse(new[] { "{ReportName}", "Receipts {ReceiptCount}", "Sales {Sales}", "Refunds {Refunds}", "In drawer {Cash}" }, footer) },
                { SupportedDocumentsEnum.CheckReport, Parse(new[] { "PERIOD REPORT", "From {From} to {To}", "Receipts {ReceiptCount}" }, footer) },
            };
        }

        /// <summary>
        /// The non-fiscal layout of a pay-system printer (a narrower receipt without the company block).
        /// </summary>
        public static List<TemplateSemantic> CreateNonFiscalPaySystemPrinter()
        {
            return Parse(new[] { "{PublisherObjectName}", "NON-FISCAL RECEIPT" }, new[] { "{Item.ItemName} {Item.Price}" }, payments, new[] { "No {DocumentNumber} {DocumentDateTime}" });
        }

        private static List<TemplateSemantic> Parse(params string[][] parts)
        {
            var text = new List<string>();
            foreach (string[] part in parts)
            {
                text.AddRange(part);
            }

            return MapperTemplateGenerator.GetTemplateParcer(text);
        }
    }
}
