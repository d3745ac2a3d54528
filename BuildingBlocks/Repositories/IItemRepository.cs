using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Stored items with their additional codes.
    /// </summary>
    public interface IItemRepository
    {
        /// <summary>
        /// The active items.
        /// </summary>
        Task<IList<IBaseItem>> GetItemsAsync();

        /// <summary>
        /// The item with this id (also a deleted one), or null.
        /// </summary>
        Task<IBaseItem> GetItemByIdAsync(int id);

        /// <summary>
        /// The active item whose barcode, or one of whose additional codes, is the given one; or null.
        /// </summary>
        Task<IBaseItem> GetItemByBarcodeAsync(string barcode);

        /// <summary>
        /// The active item whose name, code or barcode is the key; or null.
        /// </summary>
        Task<IBaseItem> GetItemByKeyAsync(string key);

        /// <summary>
        /// Stores a new item with its codes; returns its id.
        /// </summary>
        Task<int> AddItemAsync(IBaseItem item);

        /// <summary>
        /// Writes the item's data and codes over the stored item; false when there is none.
        /// </summary>
        Task<bool> UpdateItemAsync(IBaseItem item);

        /// <summary>
        /// Moves the items that have no group (or a group that no longer exists) into the given group.
        /// </summary>
        Task SetDefaultGroup(int groupId);

        /// <summary>
        /// True when another active item than <paramref name="id"/> has this barcode.
        /// </summary>
        Task<bool> ItemBarcodeIsDuplicatedAsync(string barcode, int id);

        /// <summary>
        /// True when another active item than <paramref name="id"/> has this name.
        /// </summary>
        Task<bool> ItemNameIsDuplicatedAsync(string name, int id);
    }
}
