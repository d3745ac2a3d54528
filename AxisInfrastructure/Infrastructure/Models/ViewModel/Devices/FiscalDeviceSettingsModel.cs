using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Collections;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Common.Interfaces;
using Infrastructure.Extensions;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using PrinterService.Interfaces;
using ReactiveUI;
using Telbebex.DeviceService.Interfaces;
using Telbebex.DeviceService.Models;

// Compiled in AxisInfrastructure: only its device settings screen uses this section.
namespace Infrastructure.Models.ViewModel.Devices
{
    /// <summary>
    /// Settings section of the fiscal device: manufacturer, model, protocol (chosen from the lists of
    /// the device library for the country of the settings), connection (serial port and speed, or
    /// address and port), login, password and operator code, kept in the fiscal settings. No
    /// manufacturer means no fiscal device. Once saved, the devices are opened again with the new
    /// settings and the result is reported as the fiscal device's connection state.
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
            Fiscal.IsUsed = false;
            Fiscal.PropertyChanged += Fiscal_PropertyChanged;
            foreach (IPrinterManufacturer manufacturer in FiscalModel.GetFiscalManufacturers(settingsService.Country.Convert()))
            {
                FiscalManufacturers.Add(new KeyValueModel(manufacturer.Name, manufacturer.Manufacturer));
            }

            // Selecting the stored manufacturer fills the models, which selects the stored model and
            // fills the protocols in turn.
            Fiscal.Manufacturer = FiscalManufacturers.FirstOrDefault(m => m.Value.ToString() == Stored(ESettingKeys.Manufacturer));
        }

        /// <summary>Gets the settings of the fiscal device being edited.</summary>
        public DeviceSettingsModel Fiscal => (DeviceSettingsModel)device;

        /// <summary>Gets the fiscal device manufacturers of the country (Key: name, Value: manufacturer).</summary>
        public AvaloniaList<IKeyValue> FiscalManufacturers { get; } = new();

        /// <summary>Gets the models of the chosen manufacturer (Key: model name, Value: model type).</summary>
        public AvaloniaList<IKeyValue> FiscalModels { get; } = new();

        /// <summary>Gets the connections of the chosen model (Key: name, Value: protocol).</summary>
        public AvaloniaList<IKeyValue> FiscalProtocols { get; } = new();

        /// <inheritdoc/>
        public Task<SettingsSectionDescription> ValidateAsync()
        {
            bool isValid = !Fiscal.IsUsed || Fiscal.IsModelSelected && Fiscal.IsProtocolSet && Fiscal.OperatorCode > 0
                && (Fiscal.IsSerialProtocol ? !string.IsNullOrEmpty(Fiscal.SerialPort) : !string.IsNullOrEmpty(Fiscal.IPAddress));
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

            Write(ESettingKeys.Manufacturer, Fiscal.IsUsed ? Fiscal.Manufacturer?.Value?.ToString() : null);
            Write(ESettingKeys.ModelType, Fiscal.IsUsed ? Fiscal.Model?.Value?.ToString() : null);
            Write(ESettingKeys.ModelName, Fiscal.IsUsed ? Fiscal.Model?.Key : null);
            Write(ESettingKeys.Protocol, Fiscal.IsUsed ? Fiscal.Protocol?.Value?.ToString() : null);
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

            // The devices are opened again with what was saved; the device's answer is its state.
            await paymentService.InitializeDevicesAsync();
            eventsAggregator.InvokeCallBacks(new DeviceConnectionEventArgs(EDevices.FiscalDevice, paymentService.FiscalDeviceInitialized,
                paymentService.FiscalDeviceInitialized || !Fiscal.IsUsed ? string.Empty : translationService.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem")));
            return result;
        }

        /// <summary>
        /// Fills the list that depends on the changed choice: a manufacturer gives its models, a
        /// model its connections; the stored choice is selected again, a single connection at once.
        /// </summary>
        private void Fiscal_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(DeviceSettingsModel.Manufacturer):
                        Fiscal.IsUsed = Fiscal.Manufacturer?.Value is not null;
                        Fiscal.Model = null;
                        FiscalModels.Clear();
                        if (Fiscal.IsUsed)
                        {
                            foreach (PrinterService.Interfaces.IDefaultPrinterConfiguration model in FiscalModel.GetFiscalModels(Fiscal.Manufacturer.Value.ToString(), settingsService.Country.Convert()))
                            {
                                FiscalModels.Add(new KeyValueModel(model.Name, model.PrinterType));
                            }

                            Fiscal.Model = FiscalModels.FirstOrDefault(m => m.Value.ToString() == Stored(ESettingKeys.ModelType) && m.Key == Stored(ESettingKeys.ModelName));
                        }

                        break;

                    case nameof(DeviceSettingsModel.Model):
                        Fiscal.Protocol = null;
                        FiscalProtocols.Clear();
                        if (Fiscal.Model?.Value is not null)
                        {
                            foreach (IConfiguration protocol in FiscalModel.GetSupportedProtocols(Fiscal.Model.Value.ToString(), Fiscal.Model.Key))
                            {
                                FiscalProtocols.Add(new KeyValueModel(protocol.Name, protocol.Type));
                            }

                            Fiscal.Protocol = FiscalProtocols.FirstOrDefault(p => p.Value.ToString() == Stored(ESettingKeys.Protocol))
                                ?? (FiscalProtocols.Count == 1 ? FiscalProtocols[0] : null);
                        }

                        break;
                }
            }
            catch (Exception exception)
            {
                // A choice the device library does not know leaves the lists that depend on it empty.
                loggerService.RegisterError(this, exception, nameof(FiscalDeviceSettingsModel));
            }
        }

        private string Stored(ESettingKeys key) =>
            settingsService.FiscalSettings.TryGetValue(key, out ISettingsElement element) ? element?.Value ?? string.Empty : string.Empty;

        private void Write(ESettingKeys key, string value) => settingsService.FiscalSettings[key].SetValue<string>(value ?? string.Empty);
    }
}
