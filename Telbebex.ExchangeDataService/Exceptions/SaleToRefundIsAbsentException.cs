/*
 * Exception with a fixed message signalling that a refund refers to a sale missing from the
 * OperationsList section.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class SaleToRefundIsAbsentException : Exception
    {
        public SaleToRefundIsAbsentException()
            : base("OperationsList section does not include the sale for which the refund was made!")
        {
        }
    }
}
