using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown when the unique online shop number is empty.
    /// </summary>
    public class UniqueOnlineShopNumberIsEmptyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueOnlineShopNumberIsEmptyException"/> class.
        /// </summary>
        public UniqueOnlineShopNumberIsEmptyException()
            : base("The unique number of the online store has not been set!")
        {
        }
    }
}
