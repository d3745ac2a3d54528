/*
 * Rejects an items group whose name the items group repository reports as already used. Invoke
 * awaits ItemsGroupNameIsDuplicatedAsync with the group's name and Id. On true it raises a
 * validation-error event for the items group name field and returns -1; on false it passes the
 * request to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.ItemsGroup
{
    /// <summary>
    /// Validation items group name.
    /// </summary>
    public class ItemsGroupNameIsNotDuplicated : AbstractStage
    {
        private readonly IItemsGroupRepository itemsGroupRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        /// <summary>
        /// The group is kept as a reference, so its name and Id are read when Invoke runs, not when
        /// the rule is built.
        /// </summary>
        private readonly IBaseGroup group;

        /// <summary>
        /// Initializes a new instance of "ItemsGroupNameIsNotDuplicated".
        /// </summary>
        /// <param name="itemsGroupRepository">Items group repository.</param>
        /// <param name="translationService">Translation service.</param>
        /// <param name="group">Checked items group.</param>
        public ItemsGroupNameIsNotDuplicated(
            IItemsGroupRepository itemsGroupRepository,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseGroup group)
        {
            this.itemsGroupRepository = itemsGroupRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.group = group;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // The group's own Id travels with the name, and the repository method alone decides
            // what counts as a duplicate.
            if (await itemsGroupRepository.ItemsGroupNameIsDuplicatedAsync(group.Name, group.Id))
            {
                // The message key msgGroupNameIsDuplicated is shared with the partners group rule;
                // only the field value, ItemsGroupName here, tells the two apart.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgGroupNameIsDuplicated"),
                    EValidatedNomenclatureFields.ItemsGroupName));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
