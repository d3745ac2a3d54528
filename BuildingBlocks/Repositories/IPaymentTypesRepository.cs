using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Payment types.
    /// </summary>
    public interface IPaymentTypesRepository
    {
        /// <summary>
        /// All payment types, ordered by id.
        /// </summary>
        Task<IList<IBasePaymentType>> GetPaymentTypesAsync();
    }
}
