/*
 * Adds and removes stock movement records. AddAsync fills in defaults and returns the new Id, or 0
 * when the database rejects the insert. DeleteAsync removes a record by Id without loading it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IStoreRepository"/>
    public class StoreRepository : AbstractRepository, IStoreRepository
    {
        public StoreRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<int> AddAsync(IBaseStore store)
        {
            using var context = CreateContext();
            var entity = new Store
            {
                OperType = store.OperType,
                SourceId = store.Source?.Id > 0 ? store.Source.Id : null,
                ItemId = store.Item.Id,
                Qty = store.Qty,
                Price = store.Price,
                Date = store.Date == default ? DateTime.Now : store.Date
            };
            context.Stores.Add(entity);
            try
            {
                await context.SaveChangesAsync();
            }
            catch (DbUpdateException)
            {
                // A movement of an item or line that is not stored: the caller reports it and retries.
                return 0;
            }
            // The Id is assigned by the successful save; the only other result is 0 from the
            // catch.
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<bool> DeleteAsync(IBaseStore store)
        {
            using var context = CreateContext();
            // True when a row with this Id existed and was deleted.
            return await context.Stores.Where(s => s.Id == store.Id).ExecuteDeleteAsync() > 0;
        }
    }
}
