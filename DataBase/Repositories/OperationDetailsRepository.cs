using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IOperationDetailsRepository"/>
    public class OperationDetailsRepository : AbstractRepository, IOperationDetailsRepository
    {
        public OperationDetailsRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseOperationDetails>> GetDetailsAsync(int operationHeaderId)
        {
            using var context = CreateContext();
            return (await context.OperationDetails.AsNoTracking()
                .Include(d => d.Item).ThenInclude(i => i.Group)
                .Include(d => d.Item).ThenInclude(i => i.VATGroup)
                .Where(d => d.OperationHeaderId == operationHeaderId)
                .OrderBy(d => d.Id)
                .ToListAsync()).Cast<IBaseOperationDetails>().ToList();
        }

        /// <inheritdoc/>
        public async Task<bool> ItemIsUsedAsync(int itemId)
        {
            using var context = CreateContext();
            return await context.OperationDetails.AnyAsync(d => d.ItemId == itemId);
        }
    }
}
