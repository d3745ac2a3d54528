/*
 * Only passes the context options to the base class; it adds no queries of its own.
 */
using BuildingBlocks.Repositories;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IOperationDetailsRepository"/>
    public class OperationDetailsRepository : AbstractRepository, IOperationDetailsRepository
    {
        public OperationDetailsRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }
    }
}
