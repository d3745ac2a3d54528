/*
 * Connects the document appearance settings screen to AbstractDocumentAppearanceSettingsViewModel.
 * Its eight dependencies, including the operation header repository, are resolved from the Splat
 * locator, and the base supplies all of the screen's logic.
 */
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels.Settings;
using Splat;

namespace My100R_Avalonia11.ViewModels.Settings;

/// <summary>
/// Adds no members; everything is inherited.
/// </summary>
public class DocumentAppearanceSettingsViewModel : AbstractDocumentAppearanceSettingsViewModel
{
    /// <summary>
    /// The base receives these in positional order, with the repository last, after the
    /// configuration and dialog services.
    /// </summary>
    public DocumentAppearanceSettingsViewModel() : 
        base(Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<IConfigurationService>(),
            Locator.Current.GetRequiredService<IDialogBoxService>(),
            Locator.Current.GetRequiredService<IOperationHeaderRepository>())
    { }
}
