using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// History of data exports.
    /// </summary>
    public interface IExchangeRepository
    {
        /// <summary>
        /// Stores an export; returns its id.
        /// </summary>
        Task<int> AddExchangeAsync(IBaseExchange exchange);

        /// <summary>
        /// The exports of this type whose period overlaps [from, to] or whose operation numbers overlap
        /// [acctFrom, acctTo] (a 0 bound of the numbers is open), the latest first.
        /// </summary>
        Task<IList<IBaseExchange>> GetExchangesAsync(int exchangeType, DateTime from, DateTime to, long acctFrom, long acctTo);
    }
}
