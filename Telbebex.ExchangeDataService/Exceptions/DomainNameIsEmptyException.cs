using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown when domain name is empty.
    /// </summary>
    public class DomainNameIsEmptyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainNameIsEmptyException"/> class.
        /// </summary>
        public DomainNameIsEmptyException()
            : base("The domain name of the online store has not been specified!")
        {
        }
    }
}
