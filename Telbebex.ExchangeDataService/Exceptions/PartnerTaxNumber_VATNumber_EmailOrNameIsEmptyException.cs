/*
 * Exception with a fixed message signalling that partner data has none of tax number, VAT number,
 * e-mail or name; any one of them is enough.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class PartnerTaxNumber_VATNumber_EmailOrNameIsEmptyException : Exception
    {
        public PartnerTaxNumber_VATNumber_EmailOrNameIsEmptyException()
            : base("Data must contain one of the next necessary parameters: tax number, VAT number, e-mail or partner name!")
        {
        }
    }
}
