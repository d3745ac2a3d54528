using PrinterService.Models;

namespace Telbebex.DeviceService.Models
{
    /// <summary>
    /// One sold or refunded article, as a receipt line.
    /// </summary>
    public class SaleProductModel
    {
        /// <summary>Article id.</summary>
        public int Id { get; set; }

        /// <summary>Article name.</summary>
        public string Name { get; set; }

        /// <summary>Quantity.</summary>
        public decimal Quantity { get; set; }

        /// <summary>Unit price.</summary>
        public decimal Price { get; set; }

        /// <summary>Discount in percent.</summary>
        public decimal Discount { get; set; }

        /// <summary>VAT group.</summary>
        public VATModel VAT { get; set; }
    }
}
