using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.ItemsGroup
{
    /// <summary>
    /// Class used to prevent new created items's group from empty name.
    /// </summary>
    public class ItemsGroupNameIsNotEmpty : AbstractStage
    {
        /// <summary>
        /// The name is captured as a string when the stage is built. Later edits are not seen.
        /// </summary>
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly string itemsGroupName;

        /// <summary>
        /// Constructor for initialization new instance of <see cref="ItemsGroupNameIsNotEmpty"/>.
        /// </summary>
        /// <param name="translationService">Service for translation.</param>
        /// <param name="itemsGroupName">Items group's name for check.</param>
        public ItemsGroupNameIsNotEmpty(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            string itemsGroupName)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.itemsGroupName = itemsGroupName;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // Both null and "" are rejected. A name made only of whitespace passes this check.
            if (string.IsNullOrEmpty(itemsGroupName))
            {
                // The message is tied to the items group name field so the UI can mark it.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgGroupNameIsEmpty"),
                    EValidatedNomenclatureFields.ItemsGroupName));

                // Returning -1 skips base.Invoke and stops the chain.
                return await Task.FromResult(-1);
            }

            // The name is present, so the request passes to the base stage.
            return await base.Invoke(request);
        }
    }
}
