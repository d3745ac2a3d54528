/*
 * Specializes the base settings service so that a language change is announced to subscribers as
 * an application-language parameter change through the events aggregator. The override does not
 * call the base class's version of UpdateDependentServices.
 */
using System;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Services.GlobalEvents.EventsArgs;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Telbebex.CommonLibrary.Enums;
using DefaultSettingsService = Infrastructure.Services.Settings.SettingsService;

namespace AxisInfrastructure.Services.Settings
{
    /// <summary>
    /// Class <c>SettingsService</c> instantiate settings and inherited it from <c>Infrastructure.Services.Settings.SettingsService</c>.
    /// </summary>
    public class SettingsService : DefaultSettingsService
    {
        public SettingsService(ISettingsRepository settingsStorage, ITranslationService translationService, IEventsAggregator eventsAggregator, Type appType)
            : base(settingsStorage, translationService, eventsAggregator, appType) { }

        protected override void UpdateDependentServices(ELanguages language)
        {
            // The language argument is not passed on; listeners only learn that AppLanguage
            // changed and must obtain the new value some other way.
            eventsAggregator.InvokeCallBacks(new SettingsParameterChangedEventArgs(ESettingsParameters.AppLanguage));
        }
    }
}
