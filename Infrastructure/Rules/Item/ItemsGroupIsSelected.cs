/*
 * Requires that a real items group has been chosen for an item. Invoke fails when the group passed
 * at construction is null or has an Id below 1. A failure raises a validation-error event for the
 * group field and returns -1; a group with Id 1 or higher goes on to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Validation selected items group.
    /// </summary>
    public class ItemsGroupIsSelected : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseGroup group;

        /// <summary>
        /// Initializes a new instance of "ItemsGroupIsSelected".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="group">Checked items group.</param>
        public ItemsGroupIsSelected(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseGroup group)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.group = group;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // The null test comes first, so the || short-circuits before group.Id is read. Id 0
            // and any negative Id count as not selected.
            if (group == null || group.Id < 1)
            {
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgItemsGroupIsNotSelected"),
                    EValidatedNomenclatureFields.ItemGroup));

                // The -1 is boxed into the object result in place of whatever the base stage would
                // have returned.
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
