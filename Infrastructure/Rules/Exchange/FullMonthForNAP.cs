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
    /// For NAP, rejects a period that is not exactly one full calendar month.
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
            // The period must start on the first day and end on the last day of the same month
            // of the same year.
            if (this.app == EExchanges.NAP && !(from.Year == to.Year && from.Month == to.Month
                && from.Day == 1 && to.Day == DateTime.DaysInMonth(to.Year, to.Month)))
            {
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgSelectOneFullMonth")));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
