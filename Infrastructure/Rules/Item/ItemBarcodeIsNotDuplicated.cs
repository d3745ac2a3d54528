/*
 * Rejects an item whose barcode is already used, as judged by the item repository. Invoke awaits
 * ItemBarcodeIsDuplicatedAsync with the item's barcode and Id. A true result raises a
 * validation-error event tied to the barcode field and returns -1, while false passes the request
 * to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Validation item's barcode.
    /// </summary>
    public class ItemBarcodeIsNotDuplicated : AbstractStage
    {
        private readonly IItemRepository itemRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseItem item;

        /// <summary>
        /// Initializes a new instance of "ItemBarcodeIsNotDuplicated".
        /// </summary>
        /// <param name="itemRepository">Item repository.</param>
        /// <param name="translationService">Translation service.</param>
        /// <param name="item">Checked item.</param>
        public ItemBarcodeIsNotDuplicated(
            IItemRepository itemRepository,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseItem item)
        {
            this.itemRepository = itemRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.item = item;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // The item's own Id is sent along with the barcode, and the repository method alone
            // decides what counts as a duplicate. The base stage runs only after this await
            // finishes with false.
            if(await itemRepository.ItemBarcodeIsDuplicatedAsync(item.Barcode, item.Id))
            {
                // The event names the ItemBarcode field, which sets it apart from the other
                // validation errors these rules raise.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgDuplicateItemBarcode"),
                    EValidatedNomenclatureFields.ItemBarcode));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
