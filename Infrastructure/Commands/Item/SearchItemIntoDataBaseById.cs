/*
 * Looks up an item by the id given at construction and, when found, returns it converted to an
 * IItem through ItemModel. Otherwise the request goes to the base stage unchanged. The request
 * argument plays no part in the lookup.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Common;
using Infrastructure.Models.BaseModels;
using System.Threading.Tasks;

namespace Infrastructure.Commands.Item
{
    public class SearchItemIntoDataBaseById : AbstractStage
    {
        #region Private fields...
        private readonly IItemRepository itemRepository;
        private readonly int itemId;
        #endregion // Private fields...

        #region Construction...
        public SearchItemIntoDataBaseById(int itemId, IItemRepository itemRepository)
        {
            this.itemRepository = itemRepository;
            this.itemId = itemId;
        }
        #endregion // Construction...

        #region Ovveridden methods...
        public async override Task<object> Invoke(object request)
        {
            // Ids of zero or below skip the repository call entirely, and a lookup that returns
            // null also falls through to the base call.
            if (itemId > 0)
            {
                IBaseItem foundItem = await itemRepository.GetItemByIdAsync(itemId);

                if (foundItem is not null)
                {
                    // ItemModel converts the repository's IBaseItem into the service-level IItem
                    // that callers receive.
                    ICasting<IItem> itemModel = new ItemModel();
                    return itemModel.Create(foundItem);
                }
            }

            return await base.Invoke(request);
        }
        #endregion // Overridden methods...
    }    
}
