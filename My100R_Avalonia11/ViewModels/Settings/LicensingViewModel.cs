/*
 * Supplies the licensing screen by resolving seven dependencies from the Splat locator, the
 * activation service among them, and passing them to AbstractLicensingViewModel, which holds all
 * the licensing logic.
 */
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Splat;

namespace My100R_Avalonia11.ViewModels.Settings;

/// <summary>
/// Declares no members; it only sets up the base.
/// </summary>
public class LicensingViewModel : AbstractLicensingViewModel
{
    /// <summary>
    /// The activation service is the last positional argument, after the five shared services and
    /// the configuration service.
    /// </summary>
    public LicensingViewModel() :
        base(Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<IConfigurationService>(),
            Locator.Current.GetRequiredService<IActivationService>())
    { }
}
