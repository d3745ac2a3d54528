/*
 * Wires the device settings screen to AbstractDeviceSettingsViewModel. It resolves sixteen
 * dependencies from the Splat locator, covering scanning, payment, receipts, payment types,
 * operations, scales, cloud and network services. The scales service is requested closed over
 * EScalesModels, so a registration for that exact generic type is required. All device
 * configuration logic lives in the base.
 */
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.ActivityObserver;
using Telbebex.DeviceService.Interfaces;
using Telbebex.DeviceService.Enums;
using Infrastructure.Services.Payment;
using Infrastructure.Helpers.Interfaces;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using BuildingBlocks.Services.Models;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Services.Network;
using Splat;

namespace My100R_Avalonia11.ViewModels.Settings;

/// <summary>
/// Defines no members; its only job is to construct the base with resolved services.
/// </summary>
public class DeviceSettingsViewModel : AbstractDeviceSettingsViewModel
{
    /// <summary>
    /// The arguments are positional, so the order must follow the base signature: first the five
    /// shared services, then dialog, scan, models, activity observer, payment, receipt provider,
    /// payment types provider, operations, scales, cloud and network.
    /// </summary>
    public DeviceSettingsViewModel()
        : base(Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<IDialogBoxService>(),
            Locator.Current.GetRequiredService<IScanService>(),
            Locator.Current.GetRequiredService<IModelsService>(),
            Locator.Current.GetRequiredService<IActivityObserverService>(),
            Locator.Current.GetRequiredService<IPaymentService>(),
            Locator.Current.GetRequiredService<IReceiptProvider>(),
            Locator.Current.GetRequiredService<IPaymentTypesProvider>(),
            Locator.Current.GetRequiredService<IOperations>(),
            Locator.Current.GetRequiredService<IScalesService<EScalesModels>>(),
            Locator.Current.GetRequiredService<IAxisCloudService>(),
            Locator.Current.GetRequiredService<INetworkService>())
    { }
}
