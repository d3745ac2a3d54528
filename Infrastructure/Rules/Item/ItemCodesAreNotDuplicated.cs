/*
 * Rejects an item whose additional codes repeat each other or repeat the item's main code. Invoke
 * groups item.Codes by Code and fails if any group has more than one entry or its key equals
 * item.Code. A failure raises a validation-error event for the codes field and returns -1;
 * otherwise the base Invoke runs.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Linq;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Validation item's additional code.
    /// </summary>
    public class ItemCodesAreNotDuplicated : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseItem item;

        /// <summary>
        /// Initializes a new instance of "ItemCodesAreNotDuplicated".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="item">Checked item.</param>
        public ItemCodesAreNotDuplicated(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseItem item)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.item = item;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // Example: codes A, B, A form group A with count 2 and fail. Codes B, C with main code
            // C fail on the key match. Codes B, C with main code A pass, and an empty Codes list
            // forms no groups and passes.
            if(item.Codes.GroupBy(i => i.Code).
                Where(c => c.Count() > 1 || c.Key.Equals(item.Code)).
                FirstOrDefault() != null)
            {
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgDuplicateItemAdditionalCodes"),
                    EValidatedNomenclatureFields.ItemCodes));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
