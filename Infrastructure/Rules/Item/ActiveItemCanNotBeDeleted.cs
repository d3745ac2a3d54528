/*
 * Blocks deletion of an item while the shared activity observer reports it as in use. Invoke asks
 * the observer about the item fixed at construction. When the item is active, it raises a
 * prohibited-activity event with a localized message and returns -1 without calling the base
 * stage; otherwise the request goes on to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.ActivityObserver;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Preventing deleting an active element.
    /// </summary>
    public class ActiveItemCanNotBeDeleted : AbstractStage
    {
        private readonly IActivityObserverService activityObserver;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseItem deletingItem;

        /// <summary>
        /// Initializes a new instance of "ActiveItemCanNotBeDeleted".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="deletingItem">Deleting item.</param>
        public ActiveItemCanNotBeDeleted(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseItem deletingItem)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            // The observer is not injected but read from the ActivityObserverService singleton, so
            // every instance of this rule queries the same shared state.
            activityObserver = ActivityObserverService.Instance;
            this.deletingItem = deletingItem;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            if(activityObserver.ItemIsActive(deletingItem))
            {
                // With a null aggregator the ?. skips both the event and the LocalizeInterface
                // call, but -1 is still returned.
                eventsAggregator?.InvokeCallBacks<ProhibitedNomenclatureActivityEventArgs>(new ProhibitedNomenclatureActivityEventArgs(
                    translationService.LocalizeInterface("msgItemIsUsed"),
                    ENomenclatures.Item));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
