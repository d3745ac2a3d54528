/*
 * Requires the item name passed at construction to be non-empty. When it is null or empty, Invoke
 * raises a validation-error event for the name field with a localized message and returns -1; any
 * other string goes on to the base Invoke.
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
    /// Validation item's name.
    /// </summary>
    public class ItemNameIsNotEmpty : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        /// <summary>
        /// The name is captured as a string when the rule is built, so a later rename of the item
        /// is not seen by this check.
        /// </summary>
        private readonly string itemName;

        /// <summary>
        /// Initializes a new instance of "ItemNameIsNotEmpty".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="itemName">Checked name.</param>
        public ItemNameIsNotEmpty(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            string itemName)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.itemName = itemName;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // Whitespace-only names such as " " pass, because IsNullOrEmpty does not trim.
            if(string.IsNullOrEmpty(itemName))
            {
                // If eventsAggregator is null, no message is localized or raised, yet -1 is still
                // returned.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgItemNameIsEmpty"),
                    EValidatedNomenclatureFields.ItemName));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
