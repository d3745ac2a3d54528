/*
 * Records exchange runs and finds earlier runs of one type that touch a requested date span or
 * account range. Each call opens its own context, and matches come back untracked and newest
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IExchangeRepository"/>
    public class ExchangesRepository : AbstractRepository, IExchangeRepository
    {
        public ExchangesRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<int> AddExchangeAsync(IBaseExchange exchange)
        {
            using var context = CreateContext();
            // An unset Date (the DateTime default) is stored as the local current time.
            var entity = new Exchange
            {
                ExchangeType = exchange.ExchangeType,
                Date = exchange.Date == default ? DateTime.Now : exchange.Date,
                DateFrom = exchange.DateFrom,
                DateTo = exchange.DateTo,
                AcctFrom = exchange.AcctFrom,
                AcctTo = exchange.AcctTo,
                AppName = exchange.AppName,
                AppKey = exchange.AppKey
            };
            context.Exchanges.Add(entity);
            await context.SaveChangesAsync();
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseExchange>> GetExchangesAsync(int exchangeType, DateTime from, DateTime to, long acctFrom, long acctTo)
        {
            using var context = CreateContext();
            // An acctTo of zero or less means no upper account limit. A row matches when its date
            // span overlaps from..to, or when its account range overlaps acctFrom..upper, where a
            // stored AcctTo of 0 is open-ended. With acctFrom 100 and acctTo 0, a row with
            // AcctFrom 50 and AcctTo 120 matches.
            long upper = acctTo > 0 ? acctTo : long.MaxValue;
            return (await context.Exchanges.AsNoTracking()
                .Where(e => e.ExchangeType == exchangeType &&
                    ((e.DateFrom <= to && e.DateTo >= from) || (e.AcctFrom <= upper && (e.AcctTo == 0 || e.AcctTo >= acctFrom))))
                .OrderByDescending(e => e.Date)
                .ToListAsync()).Cast<IBaseExchange>().ToList();
        }
    }
}
