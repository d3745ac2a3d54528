/*
 * Requires a VAT group to be chosen for an item. When the group given at construction is null or
 * its Id is under 1, Invoke raises a validation-error event for the VAT group field and returns
 * -1; otherwise the request passes to the base Invoke.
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
    /// Validation selection item VAT group.
    /// </summary>
    public class VATGroupIsSelected : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBaseVATGroup vATGroup;

        /// <summary>
        /// Initializes a new instance of "VATGroupIsSelected".
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="vATGroup">Checked VAT group.</param>
        public VATGroupIsSelected(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IBaseVATGroup vATGroup)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.vATGroup = vATGroup;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // The null check short-circuits before Id is read, so a null group is reported instead
            // of throwing. Id 0 fails and Id 1 passes.
            if (vATGroup == null || vATGroup.Id < 1)
            {
                // With no aggregator the error goes unreported, but the stage still returns -1.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgVATGroupIsNotSelected"),
                    EValidatedNomenclatureFields.ItemVATGroup));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
