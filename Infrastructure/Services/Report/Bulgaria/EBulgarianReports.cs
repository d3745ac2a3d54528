namespace Infrastructure.Services.Report.Bulgaria
{
    /// <summary>
    /// Reports of the Bulgarian edition; the value is the report's key in the reports tree.
    /// "Exchange" reports are those of the goods taken back (refunds) and of their credit notes.
    /// </summary>
    public enum EBulgarianReports
    {
        /// <summary>Receipts (slips) of the sales and refunds.</summary>
        SlipReport = 0,

        /// <summary>Sold quantities and amounts by item.</summary>
        SalesReport = 1,

        /// <summary>Invoices issued.</summary>
        InvoiceReport = 2,

        /// <summary>Sales totals by day.</summary>
        GeneralSalesReport = 3,

        /// <summary>Refund totals by day.</summary>
        GeneralExchangeReport = 4,

        /// <summary>Refunded quantities and amounts by item.</summary>
        ExchangeReport = 5,

        /// <summary>Credit notes issued.</summary>
        ExchangeInvoiceReport = 6,

        /// <summary>Daily totals by VAT group and payment type, like the fiscal device's Z reports.</summary>
        ZReport = 7,

        /// <summary>Totals of the period by payment type and by VAT group, like an X report.</summary>
        XReport = 8,

        /// <summary>Totals by month.</summary>
        PeriodicalReport = 9
    }
}
