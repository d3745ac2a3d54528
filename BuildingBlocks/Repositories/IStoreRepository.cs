using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Stock movements.
    /// </summary>
    public interface IStoreRepository
    {
        /// <summary>
        /// Stores a stock movement; returns its id (0 when it could not be stored).
        /// </summary>
        Task<int> AddAsync(IBaseStore store);

        /// <summary>
        /// Deletes the stock movement with the store's id; false when there is none.
        /// </summary>
        Task<bool> DeleteAsync(IBaseStore store);
    }
}
