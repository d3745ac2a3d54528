/*
 * Blocks deleting an items group that any supplied operation detail still refers to. Invoke scans
 * the operations list given at construction for an entry whose item belongs to the group. A match
 * raises a prohibited-activity event and returns -1. No match, or a group Id of 0 or less, sends
 * the request to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories.Extensions;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Infrastructure.Rules.ItemsGroup
{
    /// <summary>
    /// Preventing deleting active items group.
    /// </summary>
    public class ItemsGroupIsNotActive : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        /// <summary>
        /// The field refers to the list passed in, which is scanned only when Invoke runs, so its
        /// contents at that moment decide the outcome.
        /// </summary>
        private readonly IList<IBaseOperationDetails> operations;
        private readonly IBaseGroup group;

        /// <summary>
        /// Initializes a new instance of "ItemsGroupIsNotActive".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="operations">List of operations with items detail.</param>
        /// <param name="group">Items group to delete.</param>
        public ItemsGroupIsNotActive(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IList<IBaseOperationDetails> operations,
            IBaseGroup group)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.operations = operations;
            this.group = group;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // The Id > 0 guard is checked first, so a group with Id 0 is never matched against
            // operations. For Id 5, the first operation whose Item.Group.Id is 5 ends the scan and
            // blocks deletion.
            if (group.Id > 0 && operations.FirstOrDefault(o => o.Item.Group.Id == group.Id) != null)
            {
                eventsAggregator?.InvokeCallBacks<ProhibitedNomenclatureActivityEventArgs>(new ProhibitedNomenclatureActivityEventArgs(
                    translationService.LocalizeInterface("msgItemsGroupIsActive"),
                    ENomenclatures.ItemsGroup));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
