/*
 * Exception with a fixed message signalling that no online store type was chosen.
 */
using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    public class InvalidOnlineShopTypeException : Exception
    {
        public InvalidOnlineShopTypeException()
            : base("Online store type not selected!")
        {
        }
    }
}
