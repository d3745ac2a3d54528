/*
 * Rejects a partners group whose name the partners group repository reports as already taken.
 * Invoke awaits PartnersGroupNameIsDuplicatedAsync with the group's name and Id. True raises a
 * validation-error event on the partners group name field and returns -1; false hands the request
 * to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.PartnersGroup
{
    /// <summary>
    /// Validation partners group name.
    /// </summary>
    public class PartnersGroupNameIsNotDuplicated : AbstractStage
    {
        /// <summary>
        /// The repository makes the duplicate decision; this stage does no name comparison of its
        /// own.
        /// </summary>
        private readonly IPartnersGroupRepository partnersGroupsRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseGroup group;

        /// <summary>
        /// Initializes a new instance of "PartnersGroupNameIsNotDuplicated".
        /// </summary>
        /// <param name="partnersGroupsRepository">Partners group repository.</param>
        /// <param name="translationService">Translation service.</param>
        /// <param name="group">Checked partners group.</param>
        public PartnersGroupNameIsNotDuplicated(
            IPartnersGroupRepository partnersGroupsRepository,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseGroup group)
        {
            this.partnersGroupsRepository = partnersGroupsRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.group = group;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // Both values come from the group object held since construction and are read at call
            // time. The base stage runs only after the await completes with false.
            if (await partnersGroupsRepository.PartnersGroupNameIsDuplicatedAsync(group.Name, group.Id))
            {
                // The key msgGroupNameIsDuplicated is the same one the items group rule uses, so
                // the PartnersGroupName field is what identifies this failure.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgGroupNameIsDuplicated"),
                    EValidatedNomenclatureFields.PartnersGroupName));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
