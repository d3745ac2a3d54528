/*
 * Rejects an item whose additional code entries share a measure with each other or with the item's
 * main measure. Invoke groups item.Codes by Measure. Any group with more than one entry, or whose
 * key equals item.Measure, raises a validation-error event for the measures field and returns -1;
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
    /// Validation item's additional measures.
    /// </summary>
    public class ItemMeasuresAreNotDuplicated : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseItem item;

        /// <summary>
        /// Initializes a new instance of "ItemMeasuresAreNotDuplicated".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="item">Checked item.</param>
        public ItemMeasuresAreNotDuplicated(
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
            // Example: entries in kg and pcs under main measure kg fail on the key match, while
            // the same entries under main measure l pass. Two entries both in pcs fail on the
            // count, and an empty Codes list passes.
            if (item.Codes.GroupBy(i => i.Measure).
                Where(c => c.Count() > 1 || c.Key.Equals(item.Measure)).
                FirstOrDefault() != null)
            {
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgDuplicateAdditionalMeasures"),
                    EValidatedNomenclatureFields.ItemMeasures));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
