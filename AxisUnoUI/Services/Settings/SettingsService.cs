/*
 * Extends the shared settings service so that the search service follows the application language.
 * The search service is set up once in the constructor with the starting language. It is set up
 * again whenever the base class calls UpdateDependentServices with a new language.
 */
using AxisInfrastructure.Services.Settings;
using Telbebex.CommonLibrary.Enums;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Translation;

using ESolutions = BuildingBlocks.Enums.ESolutions;

namespace AxisUnoUI.Services.Settings
{
    /// <summary>
    /// Сервис установки настроек.
    /// </summary>
    internal class SettingsService : Infrastructure.Services.Settings.SettingsService
    {
        /// <summary>
        /// May be null, and every use goes through the ?. operator, so a missing search service is
        /// simply skipped.
        /// </summary>
        private readonly ISearchService searchService;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="settingsRepository">Репозиторий настроек.</param>
        /// <param name="translationService">Сервис перевода.</param>
        /// <param name="searchService">Сервис поиска.</param>
        /// <param name="eventsAggregator">Менеджер событий.</param>
        /// <param name="appType">Тип приложения.</param>
        public SettingsService(ISettingsRepository settingsRepository, ITranslationService translationService, ISearchService searchService, IEventsAggregator eventsAggregator, System.Type appType) : base(settingsRepository, translationService, eventsAggregator, appType)
        {
            this.searchService = searchService;
            // The base constructor has already run here, so AppLanguage holds whatever language it
            // set.
            searchService?.InitializeSearchService(AppLanguage, ESolutions.Axis);
        }

        /// <inheritdoc/>
        protected override void UpdateDependentServices(ELanguages language)
        {
            // Passes the new language on, always together with ESolutions.Axis, matching the
            // constructor's call.
            searchService?.InitializeSearchService(language, ESolutions.Axis);
        }
    }
}
