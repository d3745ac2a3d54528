using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// VAT groups.
    /// </summary>
    public interface IVATsRepository
    {
        /// <summary>
        /// All VAT groups, ordered by id.
        /// </summary>
        Task<IList<IBaseVATGroup>> GetVATGroupsAsync();

        /// <summary>
        /// The VAT group with this id, or null.
        /// </summary>
        Task<IBaseVATGroup> GetVATGroupByIdAsync(int id);
    }
}
