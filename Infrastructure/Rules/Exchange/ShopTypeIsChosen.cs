/*
 * Refuses a NAP export while the online shop type setting is null or empty, raising a localized
 * invalid-export-data event and returning -1. For other exchanges, or once a type is stored, the
 * request goes on to base.Invoke.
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
    public class ShopTypeIsChosen : AbstractStage
    {
        private readonly ISettingsService settingsServise;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly EExchanges app;

        public ShopTypeIsChosen(ISettingsService settingsServise, ITranslationService translationService,
            IEventsAggregator eventsAggregator, EExchanges app)
        {
            this.settingsServise = settingsServise;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.app = app;
        }

        public async override Task<object> Invoke(object request)
        {
            // Any non-empty text returned by ParseTo<string> counts as chosen. The setting key is
            // only read when app is NAP.
            if (this.app == EExchanges.NAP && 
                string.IsNullOrEmpty(settingsServise.AppSettings[ESettingKeys.OnlineShopType].ParseTo<string>()))
            {
                // The ?. short-circuit also skips the LocalizeInterface call when no aggregator is
                // present; -1 is returned either way.
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgOnlineShopTypeIsNotChosen")));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
