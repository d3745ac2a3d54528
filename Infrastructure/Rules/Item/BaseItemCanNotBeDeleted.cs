/*
 * Stops the item whose Id is 1 from being deleted. Invoke checks the Id of the item given at
 * construction. On a match it raises a prohibited-activity event with a localized message and
 * returns -1 instead of calling the base stage; any other Id, for example 2 or 0, goes straight to
 * the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Preventing deleting DEFAULT item.
    /// </summary>
    public class BaseItemCanNotBeDeleted : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseItem item;

        /// <summary>
        /// Initializes a new instance of "BaseItemCanNotBeDeleted".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="item">Item user tries to delete.</param>
        public BaseItemCanNotBeDeleted(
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
            // Only an exact Id of 1 is caught, and item.Id is read with no null check, so the item
            // must not be null.
            if(item.Id == 1)
            {
                eventsAggregator?.InvokeCallBacks<ProhibitedNomenclatureActivityEventArgs>(new ProhibitedNomenclatureActivityEventArgs(
                    translationService.LocalizeInterface("msgBaseItemCanNotBeDeleted"),
                    ENomenclatures.Item));

                // The boxed -1 replaces the base result, so callers see -1 rather than whatever
                // the base stage returns.
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
