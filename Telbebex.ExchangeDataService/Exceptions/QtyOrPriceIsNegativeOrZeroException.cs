/*
 * Exception with a fixed message signalling that quantity or price is zero or negative; both must
 * be strictly positive.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class QtyOrPriceIsNegativeOrZeroException : Exception
    {
        public QtyOrPriceIsNegativeOrZeroException()
            : base("Quantity and price must not be negative or equal to zero!")
        {
        }
    }
}
