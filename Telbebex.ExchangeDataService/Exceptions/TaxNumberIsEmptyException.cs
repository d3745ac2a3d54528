/*
 * Exception with a fixed message signalling that no tax number was given.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class TaxNumberIsEmptyException : Exception
    {
        public TaxNumberIsEmptyException()
            : base("Tax number is not specified!")
        {
        }
    }
}
