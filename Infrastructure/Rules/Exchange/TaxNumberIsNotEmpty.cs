/*
 * Reads the company tax number setting for NAP and ESF exchanges. If the value is null or empty,
 * it raises a localized invalid-export-data event and returns -1. Every other exchange, and any
 * non-empty value, continues through base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.ExchangeDataService.Enums;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Exchange
{
    /// <summary>
    /// Requires the company's tax number for both NAP and ESF exports, unlike the NAP-only setting
    /// checks.
    /// </summary>
    public class TaxNumberIsNotEmpty : AbstractStage
    {
        private readonly ISettingsService settingsServise;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly EExchanges app;

        public TaxNumberIsNotEmpty(ISettingsService settingsServise, ITranslationService translationService,
            IEventsAggregator eventsAggregator, EExchanges app)
        {
            this.settingsServise = settingsServise;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.app = app;
        }

        public async override Task<object> Invoke(object request)
        {
            // The pattern binds tighter than &&, so this reads as (app is NAP or ESF) && empty tax
            // number, and the settings lookup is skipped for other exchanges. For example, ESF
            // with "" fails, while ESF with "123456789" passes.
            if (this.app is EExchanges.NAP or EExchanges.ESF && 
                string.IsNullOrEmpty(settingsServise.AppSettings[ESettingKeys.COMPANY_TAXNUMBER].ParseTo<string>()))
            {
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgTaxNumberHasNotBeenSpecified")));
                    return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
