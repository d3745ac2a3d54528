using System;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using ReactiveUI;

// Compiled in AxisInfrastructure: only its device settings screen uses this section.
namespace Infrastructure.Models.ViewModel.Devices
{
    /// <summary>
    /// Settings section of the barcode scanner on a serial port, kept in the device settings.
    /// No port means no scanner; a port another device uses is refused.
    /// </summary>
    public class COMScannerSettingsModel : CommonDeviceSettingsModel, ISettingsSection, IDisposable
    {
        private readonly IScanService scanService;
        private string serialPort;

        public COMScannerSettingsModel(IScanService scanService, IEventsAggregator eventsAggregator, ILoggerService loggerService,
            ISettingsService settingsService, ITranslationService translationService, IValidationService validationService,
            IModelsService modelsService, IActivityObserverService observerService)
            : base(eventsAggregator, loggerService, settingsService, translationService, validationService, modelsService, observerService, EDevices.Scanner)
        {
            this.scanService = scanService;
            serialPort = settingsService.AppSettings.TryGetValue(ESettingKeys.ScannerSerialPort, out ISettingsElement element) ? element?.Value ?? string.Empty : string.Empty;
        }

        /// <summary>Gets or sets the serial port of the scanner (empty: no scanner).</summary>
        public string SerialPort { get => serialPort; set => this.RaiseAndSetIfChanged(ref serialPort, value ?? string.Empty); }

        /// <inheritdoc/>
        public Task<SettingsSectionDescription> ValidateAsync()
        {
            bool isValid = string.IsNullOrEmpty(serialPort) || !observerService.COMPortIsBusy(serialPort) || serialPort == Stored;
            return Task.FromResult(new SettingsSectionDescription(isValid, GetType(), isValid ? string.Empty :
                $"{serialPort}: {translationService.LocalizeInterface("msgCOMPortIsBusy")}"));
        }

        /// <inheritdoc/>
        public async Task<SettingsSectionDescription> SaveAsync()
        {
            SettingsSectionDescription result = await ValidateAsync();
            if (result.IsValid)
            {
                settingsService.AppSettings[ESettingKeys.ScannerSerialPort].Value = serialPort;
                settingsService.UpdateSettings(ESettingGroups.Devices);

                // The scanner listens on the saved port from now on.
                bool isListening = scanService.Start();
                if (!string.IsNullOrEmpty(serialPort))
                {
                    eventsAggregator.InvokeCallBacks(new DeviceConnectionEventArgs(EDevices.Scanner, isListening,
                        isListening ? string.Empty : $"{serialPort}: {translationService.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem")}"));
                }
            }

            return result;
        }

        private string Stored => settingsService.AppSettings.TryGetValue(ESettingKeys.ScannerSerialPort, out ISettingsElement element) ? element?.Value : null;
    }
}
