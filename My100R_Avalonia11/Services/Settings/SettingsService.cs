using System;

using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.Configuration;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;

namespace My100R_Avalonia11.Services.Settings
{
	/// <summary>
	/// Represents service for settings
	/// </summary>
	internal class SettingsService : Infrastructure.Services.Settings.SettingsService
	{
		/// <summary>
		/// Search service
		/// </summary>
		private readonly ISearchService searchService;

		/// <summary>
		/// Initialize service for settings
		/// </summary>
		/// <param name="settingsRepository">Settings repository</param>
		/// <param name="translationService">Service for translation</param>
		/// <param name="searchService">Search service</param>
		/// <param name="eventsAggregator">Source of global application events</param>
		/// <param name="appType">Application type</param>
		public SettingsService(ISettingsRepository settingsRepository, ITranslationService translationService, ISearchService searchService, IEventsAggregator eventsAggregator, Type appType)
			: base(settingsRepository, translationService, eventsAggregator, appType)
		{
			// May be null; the language update below then skips the search service.
			this.searchService = searchService;
		}

		/// <summary>
		/// Update dependent services on language settings change
		/// </summary>
		/// <param name="language">Selected language</param>
		protected override void UpdateDependentServices(ELanguages language)
		{
			// Search is reinitialized for the new language and always with the My100R solution;
			// nothing happens when no search service was given.
			searchService?.InitializeSearchService(language, ESolutions.My100R);
		}
	}
}
