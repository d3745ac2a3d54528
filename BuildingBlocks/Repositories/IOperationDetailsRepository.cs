using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// The stored lines of operations.
    /// </summary>
    public interface IOperationDetailsRepository
    {
        /// <summary>
        /// The lines of the operation, in the order they were stored.
        /// </summary>
        Task<IList<IBaseOperationDetails>> GetDetailsAsync(int operationHeaderId);

        /// <summary>
        /// True when any stored line names the item.
        /// </summary>
        Task<bool> ItemIsUsedAsync(int itemId);
    }
}
