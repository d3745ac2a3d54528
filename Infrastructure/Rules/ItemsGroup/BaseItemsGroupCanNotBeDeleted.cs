/*
 * Stops deletion of the items groups with Id 0 or Id 1. When the group given at construction has
 * either Id, Invoke raises a prohibited-activity event with a localized message and returns -1.
 * Any other Id is passed to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.ItemsGroup
{
    /// <summary>
    /// Preventing deleting DEFAULT and SERVICE items groups.
    /// </summary>
    public class BaseItemsGroupCanNotBeDeleted : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseGroup group;

        /// <summary>
        /// Initializes a new instance of "BaseItemsGroupCanNotBeDeleted".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="group">Item's group user tries to delete.</param>
        public BaseItemsGroupCanNotBeDeleted(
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
            // The group is read without a null check, so a null group throws here. Id 2, or a
            // negative Id, passes this rule.
            if(group.Id == 0 || group.Id == 1)
            {
                eventsAggregator?.InvokeCallBacks<ProhibitedNomenclatureActivityEventArgs>(new ProhibitedNomenclatureActivityEventArgs(
                    translationService.LocalizeInterface("msgBaseItemGroupCanNotBeDeleted"),
                    ENomenclatures.ItemsGroup));

                // Returning here means the base Invoke is never called for these two Ids.
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
