// Stands in for the receipt-line model of the printer driver library.
using System;

namespace PrinterService.Models
{
    /// <summary>
    /// One line of a receipt.
    /// </summary>
    public class ItemPrintData
    {
        public int ItemID { get; set; }
        public string ItemName { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? SinglePrice { get; set; }
        public decimal? DiscountPercent { get; set; }
        public decimal? DiscountValue { get; set; }
        public VATModel VAT { get; set; }

        /// <summary>
        /// Line amount: quantity times unit price less the percent discount and the discount value,
        /// rounded to cents; null when the quantity or the unit price is missing.
        /// </summary>
        public decimal? Price =>
            Quantity.HasValue && SinglePrice.HasValue
                ? Math.Round(Quantity.Value * SinglePrice.Value * (100 - DiscountPercent.GetValueOrDefault()) / 100 - DiscountValue.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero)
                : null;
    }
}
