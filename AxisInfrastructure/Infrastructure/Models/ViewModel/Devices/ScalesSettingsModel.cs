/*
 * Edits the scales section of the device settings. The constructor loads the stored model, serial
 * port, speed, address and IP port from the application settings, and the bindable properties hold
 * the edits. SaveAsync first runs ValidateAsync and, on failure, returns its message without
 * writing anything. Otherwise it writes all five values back to the Devices group and asks the
 * scales for one weight to report their connection state.
 */
using System;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using ReactiveUI;
using Telbebex.DeviceService.Enums;

// Compiled in AxisInfrastructure: only its device settings screen uses this section.
namespace Infrastructure.Models.ViewModel.Devices
{
    /// <summary>
    /// Settings section of the scales: model and connection (serial port and speed, or address and
    /// port), kept in the device settings. No model means no scales. Once saved, the scales are asked
    /// for a weight and whether they answered is reported as their connection state.
    /// </summary>
    public class ScalesSettingsModel : CommonDeviceSettingsModel, ISettingsSection, IDisposable
    {
        /// <summary>
        /// Used only after saving, to test the connection with one weight request.
        /// </summary>
        private readonly IScalesService<EScalesModels> scalesService;
        private string scalesModel;
        private string serialPort;
        private int baudRate;
        private string ipAddress;
        private int ipPort;

        public ScalesSettingsModel(IScalesService<EScalesModels> scalesService, IEventsAggregator eventsAggregator, ILoggerService loggerService,
            ISettingsService settingsService, ITranslationService translationService, IValidationService validationService,
            IModelsService modelsService, IActivityObserverService observerService)
            : base(eventsAggregator, loggerService, settingsService, translationService, validationService, modelsService, observerService, EDevices.Scales)
        {
            this.scalesService = scalesService;
            // Missing keys give empty text, so a section that was never configured starts with no
            // model and IsUsed is false.
            scalesModel = Read(ESettingKeys.ScalesModel);
            serialPort = Read(ESettingKeys.ScalesSerialPort);
            // A stored speed that is empty or not a whole number becomes 0, and the IP port below
            // follows the same rule; for example "abc" gives 0.
            baudRate = int.TryParse(Read(ESettingKeys.ScalesBaudRate), out int rate) ? rate : 0;
            ipAddress = Read(ESettingKeys.ScalesIPAddress);
            ipPort = int.TryParse(Read(ESettingKeys.ScalesIPPort), out int port) ? port : 0;
        }

        /// <summary>
        /// Each setter raises PropertyChanged only when the value differs; nothing reaches the
        /// settings until SaveAsync.
        /// </summary>
        public string ScalesModel { get => scalesModel; set => this.RaiseAndSetIfChanged(ref scalesModel, value); }
        public string SerialPort { get => serialPort; set => this.RaiseAndSetIfChanged(ref serialPort, value); }
        public int BaudRate { get => baudRate; set => this.RaiseAndSetIfChanged(ref baudRate, value); }
        public string IPAddress { get => ipAddress; set => this.RaiseAndSetIfChanged(ref ipAddress, value); }
        public int IPPort { get => ipPort; set => this.RaiseAndSetIfChanged(ref ipPort, value); }

        /// <summary>Gets a value indicating whether scales are set (a model is chosen).</summary>
        public bool IsUsed => !string.IsNullOrEmpty(scalesModel);

        /// <inheritdoc/>
        public Task<SettingsSectionDescription> ValidateAsync()
        {
            // && binds tighter than ||, so this reads: no model, or a serial port, or both a valid
            // address and a valid IP port. With a model chosen, no serial port and an invalid
            // address, the section is invalid.
            bool isValid = !IsUsed || !string.IsNullOrEmpty(serialPort) || validationService.IsValidIPAddress(ipAddress) && validationService.IsValidIPPort(ipPort);
            return Task.FromResult(new SettingsSectionDescription(isValid, GetType(), isValid ? string.Empty :
                $"{translationService.LocalizeInterface("strScales")}: {translationService.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem")}"));
        }

        /// <inheritdoc/>
        public async Task<SettingsSectionDescription> SaveAsync()
        {
            SettingsSectionDescription result = await ValidateAsync();
            if (!result.IsValid)
            {
                return result;
            }

            // All five values are written even when no model is chosen, and null text is stored as
            // empty, so clearing the model also clears the stored model key.
            settingsService.AppSettings[ESettingKeys.ScalesModel].Value = scalesModel ?? string.Empty;
            settingsService.AppSettings[ESettingKeys.ScalesSerialPort].Value = serialPort ?? string.Empty;
            // Speed and IP port are stored as text, and the constructor parses them back.
            settingsService.AppSettings[ESettingKeys.ScalesBaudRate].Value = baudRate.ToString();
            settingsService.AppSettings[ESettingKeys.ScalesIPAddress].Value = ipAddress ?? string.Empty;
            settingsService.AppSettings[ESettingKeys.ScalesIPPort].Value = ipPort.ToString();
            settingsService.UpdateSettings(ESettingGroups.Devices);

            // The scales answer with the saved settings, or they are not connected.
            if (IsUsed)
            {
                // A weight of 0 or more counts as connected, so a reading of 0 still passes; only
                // the -1 from a failed read means no connection. No event is raised when no model
                // is chosen.
                bool isConnected = await WeighAsync() >= 0;
                eventsAggregator.InvokeCallBacks(new DeviceConnectionEventArgs(EDevices.Scales, isConnected,
                    isConnected ? string.Empty : translationService.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem")));
            }

            return result;
        }

        /// <summary>Weight on the scales in grams; -1 when they can not be read.</summary>
        private async Task<int> WeighAsync()
        {
            try
            {
                return await scalesService.GetWeightAsync();
            }
            catch (Exception exception)
            {
                // Errors from the scales service are logged, not thrown, so SaveAsync still
                // returns its valid result after a failed read.
                loggerService.RegisterError(this, exception, nameof(WeighAsync));
                return -1;
            }
        }

        /// <summary>
        /// Both a missing key and a null element or value give empty text, never null.
        /// </summary>
        private string Read(ESettingKeys key) =>
            settingsService.AppSettings.TryGetValue(key, out ISettingsElement element) ? element?.Value ?? string.Empty : string.Empty;
    }
}
