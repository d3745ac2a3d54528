using System;

namespace Infrastructure.Services.Report.Bulgaria
{
    /// <summary>
    /// A row of a report; each report shows some of its properties (its columns name them). The
    /// amounts hold VAT unless named net; refunds count as positive amounts in <see cref="Refunds"/>
    /// and lower <see cref="Total"/>.
    /// </summary>
    public class ReportRowModel
    {
        /// <summary>Number of the operation.</summary>
        public long? Acct { get; set; }

        /// <summary>Date of the operation or document.</summary>
        public DateTime? Date { get; set; }

        /// <summary>Day or month the row sums up.</summary>
        public string Period { get; set; }

        /// <summary>Number of the invoice or credit note.</summary>
        public string DocumentNumber { get; set; }

        /// <summary>Number of the fiscal receipt.</summary>
        public long? ReceiptNumber { get; set; }

        /// <summary>Unique sale number.</summary>
        public string USN { get; set; }

        /// <summary>Serial number of the fiscal device.</summary>
        public string FiscalDeviceSerialNumber { get; set; }

        /// <summary>Name of the partner.</summary>
        public string PartnerName { get; set; }

        /// <summary>Tax number of the partner.</summary>
        public string PartnerTaxNumber { get; set; }

        /// <summary>Code of the item.</summary>
        public string Code { get; set; }

        /// <summary>Name of the item, payment type or VAT group.</summary>
        public string Name { get; set; }

        /// <summary>Measure of the item.</summary>
        public string Measure { get; set; }

        /// <summary>Name of the payment type.</summary>
        public string PaymentName { get; set; }

        /// <summary>Number of operations.</summary>
        public int? Count { get; set; }

        /// <summary>Quantity.</summary>
        public decimal? Qty { get; set; }

        /// <summary>Amount without VAT.</summary>
        public decimal? Net { get; set; }

        /// <summary>VAT.</summary>
        public decimal? VAT { get; set; }

        /// <summary>Amount of the sales.</summary>
        public decimal? Sales { get; set; }

        /// <summary>Amount of the refunds.</summary>
        public decimal? Refunds { get; set; }

        /// <summary>Amount paid in cash.</summary>
        public decimal? Cash { get; set; }

        /// <summary>Amount paid by card.</summary>
        public decimal? Card { get; set; }

        /// <summary>Amount paid otherwise.</summary>
        public decimal? Other { get; set; }

        /// <summary>Amount of VAT group А.</summary>
        public decimal? VATGroupA { get; set; }

        /// <summary>Amount of VAT group Б.</summary>
        public decimal? VATGroupB { get; set; }

        /// <summary>Amount of VAT group В.</summary>
        public decimal? VATGroupC { get; set; }

        /// <summary>Amount of VAT group Г.</summary>
        public decimal? VATGroupD { get; set; }

        /// <summary>Total amount.</summary>
        public decimal? Total { get; set; }
    }
}
