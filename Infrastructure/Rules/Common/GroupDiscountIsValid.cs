/*
 * Validates a discount percentage fixed at construction. When it is out of range, it raises a
 * localized nomenclature validation error tagged with the affected field and returns -1. Otherwise
 * it hands the request to base.Invoke unchanged.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Common
{
    public class GroupDiscountIsValid : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly double discount;
        private readonly EValidatedNomenclatureFields nomenclatureField;

        public GroupDiscountIsValid(ITranslationService translationService, IEventsAggregator eventsAggregator, double discount, EValidatedNomenclatureFields nomenclatureField)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.discount = discount;
            this.nomenclatureField = nomenclatureField;
        }

        public override async Task<object> Invoke(object request)
        {
            // The accepted range is half-open: 0 and 99.5 pass, while -1 and 100 fail, so a full
            // 100 percent discount is never accepted.
            if (discount < 0 || discount >= 100)
            {
                // If there is no aggregator, the ?. skips the whole call, including the
                // LocalizeInterface lookup, but -1 is still returned.
                this.eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgInvalidDiscount"), this.nomenclatureField));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
