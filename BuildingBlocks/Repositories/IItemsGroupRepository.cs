using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// The groups of items.
    /// </summary>
    public interface IItemsGroupRepository
    {
        /// <summary>
        /// All groups, ordered by path.
        /// </summary>
        Task<IList<IBaseGroup>> GetGroupsAsync();

        /// <summary>
        /// The group with this id, or null.
        /// </summary>
        Task<IBaseGroup> GetGroupByIdAsync(int id);

        /// <summary>
        /// Stores a new group; returns its id.
        /// </summary>
        Task<int> AddGroupAsync(IBaseGroup group);

        /// <summary>
        /// Writes the group's data over the stored group; false when there is none.
        /// </summary>
        Task<bool> UpdateGroupAsync(IBaseGroup group);

        /// <summary>
        /// True when another group than <paramref name="id"/> has this name.
        /// </summary>
        Task<bool> ItemsGroupNameIsDuplicatedAsync(string name, int id);
    }
}
