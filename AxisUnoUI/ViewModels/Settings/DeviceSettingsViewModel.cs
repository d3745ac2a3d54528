using AxisInfrastructure.ViewModels.Settings;
using Splat;
using Infrastructure.Extensions;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Scan;
using Telbebex.DeviceService.Interfaces;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.AxisCloud;
using Infrastructure;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.Scales;
using Telbebex.DeviceService.Enums;
using Infrastructure.Helpers.Interfaces;
using Infrastructure.Services.Payment;
using BuildingBlocks.Services.Network;

namespace AxisUnoUI.ViewModels.Settings
{
    /// <summary>
    /// ViewModel of <see cref="Views.Settings.DeviceSettingsView"/> view.
    /// </summary>
    public class DeviceSettingsViewModel : AbstractDeviceSettingsViewModel
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSettingsViewModel"/> class.
        /// </summary>
        public DeviceSettingsViewModel() : base(
                          settingsService: Locator.Current.GetRequiredService<ISettingsService>(),
                          loggerService: Locator.Current.GetRequiredService<ILoggerService>(),
                          validationService: Locator.Current.GetRequiredService<IValidationService>(),
                          translationService: Locator.Current.GetRequiredService<ITranslationService>(),
                          eventsAggregator: Locator.Current.GetRequiredService<IEventsAggregator>(),
                          dialogBoxService: Locator.Current.GetRequiredService<IDialogBoxService>(),
                          scanningService: Locator.Current.GetRequiredService<IScanService>(),
                          modelsService: Locator.Current.GetRequiredService<IModelsService>(),
                          activityObserver: Locator.Current.GetRequiredService<IActivityObserverService>(),
                          paymentService: Locator.Current.GetRequiredService<IPaymentService>(),
                          receiptProvider: Locator.Current.GetRequiredService<IReceiptProvider>(),
                          paymentTypesProvider: Locator.Current.GetRequiredService<IPaymentTypesProvider>(),
                          operationsRepository: Locator.Current.GetRequiredService<IOperations>(),
                          scalesService: Locator.Current.GetRequiredService<IScalesService<EScalesModels>>(),
                          axisCloudService: Locator.Current.GetRequiredService<IAxisCloudService>(),
                          networkService: Locator.Current.GetRequiredService<INetworkService>()) { }
        #endregion
    }
}
