using System;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.BaseModels;
using ReactiveUI;
using Telbebex.DeviceService.Interfaces;

// Compiled in AxisInfrastructure: only its device settings screen uses this section.
namespace Infrastructure.Models.ViewModel.Devices
{
    /// <summary>
    /// Settings section of the fiscal device: manufacturer, model, protocol, connection (serial port
    /// and speed, or address and port), login, password and operator code, kept in the fiscal settings.
    /// </summary>
    public class FiscalDeviceSettingsModel : CommonDeviceSettingsModel, ISettingsSection, IDisposable
    {
        private readonly IPaymentService paymentService;
        private readonly IReceiptProvider receiptProvider;
        private readonly IPaymentTypesProvider paymentTypesProvider;
        private readonly IOperations operations;

        public FiscalDeviceSettingsModel(IPaymentService paymentService, IReceiptProvider receiptProvider, IPaymentTypesProvider paymentTypesProvider,
            IOperations operations, IEventsAggregator eventsAggregator, ILoggerService loggerService, ISettingsService settingsService,
            ITranslationService translationService, IValidationService validationService, IModelsService modelsService, IActivityObserverService observerService)
            : base(eventsAggregator, loggerService, settingsService, translationService, validationService, modelsService, observerService, EDevices.FiscalDevice)
        {
            this.paymentService = paymentService;
            this.receiptProvider = receiptProvider;
            this.paymentTypesProvider = paymentTypesProvider;
            this.operations = operations;
            InitializeDevice(settingsService.FiscalSettings);
            Fiscal.Manufacturer = Read(ESettingKeys.Manufacturer);
            Fiscal.Model = Read(ESettingKeys.ModelName);
            Fiscal.Protocol = Read(ESettingKeys.Protocol);
        }

        /// <summary>Gets the settings of the fiscal device being edited.</summary>
        public DeviceSettingsModel Fiscal => (DeviceSettingsModel)device;

        /// <inheritdoc/>
        public Task<SettingsSectionDescription> ValidateAsync()
        {
            bool isValid = !Fiscal.IsUsed || Fiscal.OperatorCode > 0 && (!string.IsNullOrEmpty(Fiscal.SerialPort) || !string.IsNullOrEmpty(Fiscal.IPAddress));
            return Task.FromResult(new SettingsSectionDescription(isValid, GetType(), isValid ? string.Empty :
                $"{translationService.LocalizeInterface("strFiscalDevice")}: {translationService.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem")}"));
        }

        /// <inheritdoc/>
        public async Task<SettingsSectionDescription> SaveAsync()
        {
            if (!SerialPortIsUnique(out SettingsSectionDescription? busy) && busy is not null)
            {
                return busy;
            }

            SettingsSectionDescription result = await ValidateAsync();
            if (!result.IsValid)
            {
                return result;
            }

            Write(ESettingKeys.Manufacturer, Fiscal.Manufacturer);
            Write(ESettingKeys.ModelName, Fiscal.Model);
            Write(ESettingKeys.Protocol, Fiscal.Protocol);
            settingsService.FiscalSettings[ESettingKeys.SerialPort].SetValue<string>(Fiscal.SerialPort);
            settingsService.FiscalSettings[ESettingKeys.BaudRate].SetValue<int>(Fiscal.BaudRate);
            settingsService.FiscalSettings[ESettingKeys.IPAddress].SetValue<string>(Fiscal.IPAddress);
            settingsService.FiscalSettings[ESettingKeys.IPPort].SetValue<int>(Fiscal.IPPort);
            settingsService.FiscalSettings[ESettingKeys.Login].SetValue<string>(Fiscal.Login);
            settingsService.FiscalSettings[ESettingKeys.Password].SetValue<string>(Fiscal.Password);
            settingsService.FiscalSettings[ESettingKeys.OperatorCode].SetValue<int>(Fiscal.OperatorCode);
            settingsService.FiscalSettings[ESettingKeys.FISCAL_DEVICE_OPERATOR_CODE].SetValue<int>(Fiscal.OperatorCode);
            settingsService.UpdateSettings(ESettingGroups.FiscalSettings);
            paymentService.SetOperatorCode(Fiscal.OperatorCode.ToString());
            return result;
        }

        /// <inheritdoc/>
        public async Task DisableAsync()
        {
            Fiscal.IsUsed = false;
            await SaveAsync();
        }

        private IKeyValue Read(ESettingKeys key) =>
            settingsService.FiscalSettings.TryGetValue(key, out ISettingsElement element) && !string.IsNullOrEmpty(element?.Value)
                ? new KeyValueModel(element.Value, element.Value) : null;

        private void Write(ESettingKeys key, IKeyValue value) => settingsService.FiscalSettings[key].SetValue<string>(value?.Value?.ToString() ?? value?.Key);
    }
}
