/*
 * Rejects an item whose name is already taken, as reported by the item repository. Invoke awaits
 * ItemNameIsDuplicatedAsync with the item's name and Id. A true result raises a validation-error
 * event on the name field and returns -1 without calling the base stage; false lets the base
 * Invoke continue.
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
    /// Validation item's name.
    /// </summary>
    public class ItemNameIsNotDuplicated : AbstractStage
    {
        private readonly IItemRepository itemRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseItem item;

        /// <summary>
        /// Initializes a new instance of "ItemNameIsNotDuplicated".
        /// </summary>
        /// <param name="itemRepository">Item repository.</param>
        /// <param name="translationService">Translation service.</param>
        /// <param name="item">Checked item.</param>
        public ItemNameIsNotDuplicated(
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
            // Name and Id are read from the item object held since construction, so they are the
            // values it has when Invoke runs.
            if(await itemRepository.ItemNameIsDuplicatedAsync(item.Name, item.Id))
            {
                // The empty-name rule uses the same ItemName field, so only the message text tells
                // the two failures apart.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgDuplicateItemName"),
                    EValidatedNomenclatureFields.ItemName));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
