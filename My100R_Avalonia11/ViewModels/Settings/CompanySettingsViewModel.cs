/*
 * Connects the company settings screen to AbstractCompanySettingsViewModel by resolving its eight
 * dependencies from the Splat locator. The base class contains all the screen's logic.
 */
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Splat;

namespace My100R_Avalonia11.ViewModels.Settings;

/// <summary>
/// Inherits all behavior; nothing is overridden.
/// </summary>
public class CompanySettingsViewModel : AbstractCompanySettingsViewModel
{
    /// <summary>
    /// Starts with the same five services, in the same order, as the other settings view models
    /// here, then adds configuration, search and dialog services.
    /// </summary>
    public CompanySettingsViewModel() : 
        base(Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<IConfigurationService>(),
            Locator.Current.GetRequiredService<ISearchService>(),
            Locator.Current.GetRequiredService<IDialogBoxService>())
    { }
}
