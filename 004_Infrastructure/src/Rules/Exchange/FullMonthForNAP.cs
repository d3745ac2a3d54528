using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.ExchangeDataService.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Exchange
{
    /// <summary>
    /// For NAP, rejects a period whose starting month number is greater than its ending month
    /// number.
    /// </summary>
    public class FullMonthForNAP : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly EExchanges app;
        private readonly DateTime from;
        private readonly DateTime to;

        public FullMonthForNAP(ITranslationService translationService, IEventsAggregator eventsAggregator,
                    EExchanges app, DateTime from, DateTime to)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.app = app;
            this.from = from;
            this.to = to;
        }

        public override async Task<object> Invoke(object request)
        {
            // Only month numbers are compared, not days or years. 15 March to 10 February gives 3
            // - 2 = 1 and fails, and any range inside one month gives 0 and passes.
            if (this.app == EExchanges.NAP && (from.Month - to.Month) > 0)
            {
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgSelectOneFullMonth")));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
