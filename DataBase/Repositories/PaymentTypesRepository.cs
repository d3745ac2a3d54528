/*
 * Lists the stored payment types, untracked, on a context opened for the call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IPaymentTypesRepository"/>
    public class PaymentTypesRepository : AbstractRepository, IPaymentTypesRepository
    {
        public PaymentTypesRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<IList<IBasePaymentType>> GetPaymentTypesAsync()
        {
            using var context = CreateContext();
            // Sorting by Id keeps the list order the same between calls.
            return (await context.PaymentTypes.AsNoTracking().OrderBy(p => p.Id).ToListAsync()).Cast<IBasePaymentType>().ToList();
        }
    }
}
