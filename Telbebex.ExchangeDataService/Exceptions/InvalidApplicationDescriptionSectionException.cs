using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown when the ApplicationDescription section is invalid.
    /// </summary>
    public class InvalidApplicationDescriptionSectionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidApplicationDescriptionSectionException"/> class.
        /// </summary>
        public InvalidApplicationDescriptionSectionException()
            : base("ApplicationDescription section is absent or contains not all required fields!")
        {
        }
    }
}
