/*
 * Blocks deleting a partners group when the one partner given at construction belongs to it.
 * Invoke compares that partner's group Id with the group's Id. A match raises a
 * prohibited-activity event and returns -1, while no match or no partner at all lets the base
 * Invoke run.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.PartnersGroup
{
    /// <summary>
    /// Preventing deleting active partners group.
    /// </summary>
    public class PartnersGroupIsNotActive : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        /// <summary>
        /// Only this single partner is examined, so other partners in the group are not checked by
        /// this rule.
        /// </summary>
        private readonly IBasePartner customer;
        private readonly IBaseGroup group;

        /// <summary>
        /// Initialize PartnersGroupIsNotActive.
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="customer">Descendant of BaseCustomer.</param>
        /// <param name="group">Partners group to delete.</param>
        public PartnersGroupIsNotActive(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBasePartner customer,
            IBaseGroup group)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.customer = customer;
            this.group = group;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // A null partner skips the comparison by short-circuit. For group Id 3, a partner
            // whose Group.Id is 3 blocks the deletion, and one in group 4 does not.
            if (customer != null && customer.Group.Id == group.Id)
            {
                eventsAggregator?.InvokeCallBacks<ProhibitedNomenclatureActivityEventArgs>(new ProhibitedNomenclatureActivityEventArgs(
                    translationService.LocalizeInterface("msgPartnersGroupIsActive"),
                    ENomenclatures.PartnersGroup));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
