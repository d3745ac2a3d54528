using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown when exchange line has an invalid data.
    /// </summary>
    public class InvalidExchangeRowException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidExchangeRowException"/> class.
        /// </summary>
        /// <param name="invalidRecord">The invalid record.</param>
        /// <param name="invalidIndex">Index of the invalid value.</param>
        public InvalidExchangeRowException(string invalidRecord, int invalidIndex)
            : base(string.Format("The exchange row {0} contains invalid data!", invalidRecord))
        {
            this.InvalidRecord = invalidRecord;
            this.InvalidValueIndex = invalidIndex;
        }

        /// <summary>
        /// Gets the invalid record.
        /// </summary>
        /// <value>The invalid record.</value>
        public string InvalidRecord { get; }

        /// <summary>
        /// Gets the index of the invalid value.
        /// </summary>
        /// <value>The index of the invalid value.</value>
        public int InvalidValueIndex { get; }
    }
}
