/*
 * Exception with a fixed message signalling that a product has neither a barcode nor a name;
 * either is enough.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class ProductNameOrProductBarcodeIsEmptyException : Exception
    {
        public ProductNameOrProductBarcodeIsEmptyException()
            : base("Data must contain either barcode or product name!")
        {
        }
    }
}
