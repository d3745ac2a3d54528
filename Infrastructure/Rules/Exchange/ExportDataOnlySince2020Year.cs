/*
 * Blocks NAP exports for a date whose year is before 2020, raising a localized invalid-export-data
 * message and returning -1. For other exchanges, or for 2020 and later, the request goes on
 * through base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.ExchangeDataService.Enums;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Exchange
{
    public class ExportDataOnlySince2020Year : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly EExchanges app;
        private readonly DateTime date;

        public ExportDataOnlySince2020Year(IEventsAggregator eventsAggregator, ITranslationService translationService,
                    EExchanges app, DateTime date)
        {
            this.eventsAggregator = eventsAggregator;
            this.translationService = translationService;
            this.app = app;
            this.date = date;
        }

        public override async Task<object> Invoke(object request)
        {
            // Only the year of the single date given at construction is compared: 31 December 2019
            // fails and 1 January 2020 passes, whatever the time. The date is readonly, so a
            // change made after the stage is built is not seen.
            if (this.app == EExchanges.NAP && date.Year < 2020)
            {
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgIsSupportedOnlyFrom2020")));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
