/*
 * Exception for an unsupported operation type; the message uses the enum member's name, and
 * OperType keeps the value for callers.
 */
using System;
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class NonSupportedOperTypeException : Exception
    {
        public NonSupportedOperTypeException(EOperTypes operType)
            : base($"{operType.ToString()} is not supported")
        {
            this.OperType = operType;
        }

        public EOperTypes OperType { get; }
    }
}
