/*
 * Looks up an item by the barcode given at construction. A hit is converted to an IItem with
 * ItemModel and returned at once, without calling the base stage. A null or empty barcode, or a
 * lookup with no match, defers to the base stage with the request untouched.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Common;
using Infrastructure.Models.BaseModels;

namespace Infrastructure.Commands.Item
{
    public class SearchItemIntoDatabaseByBarcode : AbstractStage
    {
        #region Private fields...
        private readonly IItemRepository itemRepository;
        private readonly string barcode;
        #endregion // Private fields...

        #region Construction...
        public SearchItemIntoDatabaseByBarcode(string barcode, IItemRepository itemRepository)
        {
            this.itemRepository = itemRepository;
            this.barcode = barcode;
        }
        #endregion // Construction...

        #region Ovveridden methods...
        public async override Task<object> Invoke(object request)
        {
            if (!string.IsNullOrEmpty(barcode))
            {
                // This is reached only for a non-empty barcode, and a null result falls through to
                // the base call below.
                IBaseItem foundItem = await itemRepository.GetItemByBarcodeAsync(barcode);

                if (foundItem is not null)
                {
                    ICasting<IItem> itemModel = new ItemModel();
                    return itemModel.Create(foundItem);
                }
            }

            return await base.Invoke(request);
        }
        #endregion // Overridden methods...
    }
}
