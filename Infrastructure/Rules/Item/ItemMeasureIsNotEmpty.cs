/*
 * Requires the measure string passed at construction to be non-empty. When it is null or empty,
 * Invoke raises a validation-error event for the measure field and returns -1; otherwise it hands
 * the request to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Validation item's measure.
    /// </summary>
    public class ItemMeasureIsNotEmpty : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        /// <summary>
        /// Only the string is held, not the item, so the value checked is the one captured when the
        /// rule was built.
        /// </summary>
        private readonly string itemMeasure;

        /// <summary>
        /// Initializes a new instance of "ItemMeasureIsNotEmpty".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="itemMeasure">Checked measure.</param>
        public ItemMeasureIsNotEmpty(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            string itemMeasure)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.itemMeasure = itemMeasure;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // IsNullOrEmpty lets whitespace through: a measure of " " passes, while null and ""
            // both fail.
            if(string.IsNullOrEmpty(itemMeasure))
            {
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgItemMeasureIsEmpty"),
                    EValidatedNomenclatureFields.ItemMeasure));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
