using AxisInfrastructure.ViewModels.Settings;
using Splat;
using Infrastructure.Extensions;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Repositories;

namespace AxisUnoUI.ViewModels.Settings
{
    /// <summary>
    /// ViewModel of <see cref="Views.Settings.DocumentAppearanceSettingsView"/> view.
    /// </summary>
    public class DocumentAppearanceSettingsViewModel : AbstractDocumentAppearanceSettingsViewModel
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentAppearanceSettingsViewModel"/> class.
        /// </summary>
        public DocumentAppearanceSettingsViewModel() : base(
                          settingsService: Locator.Current.GetRequiredService<ISettingsService>(),
                          loggerService: Locator.Current.GetRequiredService<ILoggerService>(),
                          validationService: Locator.Current.GetRequiredService<IValidationService>(),
                          translationService: Locator.Current.GetRequiredService<ITranslationService>(),
                          eventsAggregator: Locator.Current.GetRequiredService<IEventsAggregator>(),
                          configurationService: Locator.Current.GetRequiredService<IConfigurationService>(),
                          dialogBoxService: Locator.Current.GetRequiredService<IDialogBoxService>(),
                          operationHeader: Locator.Current.GetRequiredService<IOperationHeaderRepository>()) { }
        #endregion
    }
}
