/*
 * Wires the additional settings page's abstract base to services taken from Splat's shared locator
 * and adds nothing of its own. The page gets eleven services: the five common ones every settings
 * page here passes (settings, logger, validation, translation, events) and six of its own for
 * payment, receipts, zip archives, configuration, operations and dialog boxes.
 */
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.ZipArchive;
using Infrastructure.Helpers.Interfaces;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Telbebex.DeviceService.Interfaces;
using BuildingBlocks.Enums;
using AxisInfrastructure.Models;
using BuildingBlocks.Services.Models;
using Splat;

namespace AxisUnoUI.ViewModels.Settings
{
    /// <summary>
    /// Adds no members, so all of the page's behaviour comes from the base.
    /// </summary>
    public class AdditionalSettingsViewModel : AbstractAdditionalSettingsViewModel
    {
        /// <summary>
        /// The arguments are positional and must follow the base constructor's parameter order.
        /// </summary>
        public AdditionalSettingsViewModel()
            : base(Locator.Current.GetRequiredService<ISettingsService>(),
                  Locator.Current.GetRequiredService<ILoggerService>(),
                  Locator.Current.GetRequiredService<IValidationService>(),
                  Locator.Current.GetRequiredService<ITranslationService>(),
                  Locator.Current.GetRequiredService<IEventsAggregator>(),
                  Locator.Current.GetRequiredService<IPaymentService>(),
                  Locator.Current.GetRequiredService<IReceiptProvider>(),
                  Locator.Current.GetRequiredService<IZipService>(),
                  Locator.Current.GetRequiredService<IConfigurationService>(),
                  Locator.Current.GetRequiredService<IOperations>(),
                  Locator.Current.GetRequiredService<IDialogBoxService>())
        { }
    }
}
