/*
 * Reads VAT groups, untracked, on a context opened for each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IVATsRepository"/>
    public class VATsRepository : AbstractRepository, IVATsRepository
    {
        public VATsRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseVATGroup>> GetVATGroupsAsync()
        {
            using var context = CreateContext();
            // Sorting by Id keeps the list order stable.
            return (await context.VATGroups.AsNoTracking().OrderBy(v => v.Id).ToListAsync()).Cast<IBaseVATGroup>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IBaseVATGroup> GetVATGroupByIdAsync(int id)
        {
            using var context = CreateContext();
            // Returns null when no VAT group has this Id.
            return await context.VATGroups.AsNoTracking().FirstOrDefaultAsync(v => v.Id == id);
        }
    }
}
