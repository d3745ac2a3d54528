/*
 * Exception with a fixed message rejecting operations dated before 2020; it carries no details
 * about the offending operation.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class NotSupportedBeforeThisYearException : Exception
    {
        public NotSupportedBeforeThisYearException()
            : base("This file can only contain operations starting from 2020!")
        {
        }
    }
}
