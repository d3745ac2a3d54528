/*
 * Reads the online shop domain name from the application settings only when the target exchange is
 * NAP. If the value is empty, it raises a localized invalid-export-data event and returns -1
 * instead of calling base.Invoke. The shop number, shop type and tax number stages follow the same
 * shape with a different setting key.
 */
using BuildingBlocks.Commands;
using System;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Settings;
using Telbebex.ExchangeDataService.Enums;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents.EventsArgs;

namespace Infrastructure.Rules.Exchange
{
    /// <summary>
    /// Export stage that stops NAP exports when the online shop domain setting is missing. Other
    /// exchanges pass straight through.
    /// </summary>
    public class DomainNameIsNotEmpty : AbstractStage
    {
        private readonly ISettingsService settingsServise;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly EExchanges app;

        public DomainNameIsNotEmpty(ISettingsService settingsServise, ITranslationService translationService,
            IEventsAggregator eventsAggregator, EExchanges app)
        {
            this.settingsServise = settingsServise;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.app = app;
        }

        public async override Task<object> Invoke(object request)
        {
            // Because && short-circuits, the settings are not read at all for any other exchange.
            // Null and "" both fail, but a value of only spaces is not empty to
            // string.IsNullOrEmpty and passes.
            if (this.app == EExchanges.NAP && 
                string.IsNullOrEmpty(settingsServise.AppSettings[ESettingKeys.OnlineShopDomainName].ParseTo<string>()))
            {
                this.eventsAggregator?.InvokeCallBacks(new InvalidExportDataEventArgs(
                    translationService.LocalizeInterface("msgDomainNameHasNotBeenSet")));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
