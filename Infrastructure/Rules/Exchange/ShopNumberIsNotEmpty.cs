/*
 * For NAP exports only, requires the online shop number setting to hold a non-empty value. If it
 * is null or empty, a localized invalid-export-data event is raised and -1 is returned without
 * calling base.Invoke. Every other exchange passes straight through.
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
    public class ShopNumberIsNotEmpty : AbstractStage
    {
        private readonly ISettingsService settingsServise;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly EExchanges app;

        public ShopNumberIsNotEmpty(ISettingsService settingsServise, ITranslationService translationService,
            IEventsAggregator eventsAggregator, EExchanges app)
        {
            this.settingsServise = settingsServise;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.app = app;
        }

        public async override Task<object> Invoke(object request)
        {
            // The setting is read when Invoke runs rather than captured in the constructor. It is
            // read only for NAP, because && short-circuits.
            if (this.app == EExchanges.NAP && 
                string.IsNullOrEmpty(settingsServise.AppSettings[ESettingKeys.OnlineShopNumber].ParseTo<string>()))
            {
                // Without an aggregator no message is shown, but the export is still refused with
                // -1.
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgOnlineShopNumberHasNotBeenSet")));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
