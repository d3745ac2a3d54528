using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using Avalonia.Collections;
using ReactiveUI;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// Base of the device settings pages (POS terminal, fiscal device, scales, scanner): holds the
    /// edited device, the services the pages share, the list of COM ports and the check that no
    /// two used devices share one port.
    /// </summary>
    public class CommonDeviceSettingsModel : ReactiveObject
    {
        #region Protected fields
        protected readonly IEventsAggregator eventsAggregator;
        protected readonly ILoggerService loggerService;
        protected readonly ISettingsService settingsService;
        protected readonly ITranslationService translationService;
        protected readonly IValidationService validationService;
        protected readonly IModelsService modelsService;
        protected readonly IActivityObserverService observerService;
        protected readonly EDevices deviceType;
        /// <summary>The edited device.</summary>
        protected IDeviceExtendedSettings device;
        #endregion

        private string registeredPort;
        private AvaloniaList<string> comPorts;

        public CommonDeviceSettingsModel(IEventsAggregator eventsAggregator,
                                         ILoggerService loggerService,
                                         ISettingsService settingsService,
                                         ITranslationService translationService,
                                         IValidationService validationService,
                                         IModelsService modelsService,
                                         IActivityObserverService observerService,
                                         EDevices deviceType)
        {
            this.eventsAggregator = eventsAggregator;
            this.loggerService = loggerService;
            this.settingsService = settingsService;
            this.translationService = translationService;
            this.validationService = validationService;
            this.modelsService = modelsService;
            this.observerService = observerService;
            this.deviceType = deviceType;
        }

        /// <summary>Serial ports of this machine.</summary>
        public AvaloniaList<string> COMPorts => comPorts ??= new AvaloniaList<string>(SerialPort.GetPortNames());

        /// <summary>
        /// Creates the edited device from the stored settings of the page's device: the used flag
        /// and the connection parameters. Manufacturer, model and protocol are chosen by the page
        /// from its lists. The device's serial port is registered as active while it is used.
        /// </summary>
        protected void InitializeDevice(Dictionary<ESettingKeys, ISettingsElement> settings)
        {
            bool isPOSTerminal = deviceType == EDevices.POSTerminal;
            var model = new DeviceSettingsModel(translationService)
            {
                IsUsed = !isPOSTerminal || Read<bool>(settings, ESettingKeys.POSTerminalIsUsed),
                SerialPort = Read<string>(settings, isPOSTerminal ? ESettingKeys.POSTerminalSerialPort : ESettingKeys.SerialPort) ?? string.Empty,
                BaudRate = Read<int>(settings, isPOSTerminal ? ESettingKeys.POSTerminalBaudRate : ESettingKeys.BaudRate),
                IPAddress = Read<string>(settings, isPOSTerminal ? ESettingKeys.POSTerminalIPAddress : ESettingKeys.IPAddress) ?? string.Empty,
                IPPort = Read<int>(settings, isPOSTerminal ? ESettingKeys.POSTerminalIPPort : ESettingKeys.IPPort),
            };
            if (!isPOSTerminal)
            {
                model.Login = Read<string>(settings, ESettingKeys.Login);
                model.Password = Read<string>(settings, ESettingKeys.Password);
                model.OperatorCode = Read<int>(settings, ESettingKeys.OperatorCode);
            }
            device = model;
            model.PropertyChanged += Device_PropertyChanged;
            RegisterPort();
        }

        /// <summary>
        /// False, with the description to show, when the device is used on a serial port that
        /// another used device also has.
        /// </summary>
        protected bool SerialPortIsUnique(out SettingsSectionDescription? result)
        {
            result = null;
            if (device is not null && device.IsUsed && device.Protocol.IsSerialProtocol()
                && !string.IsNullOrEmpty(device.SerialPort) && observerService.COMPortIsBusy(device.SerialPort))
            {
                result = new SettingsSectionDescription(false, GetType(),
                    $"{device.SerialPort}: {translationService.LocalizeInterface("msgCOMPortIsBusy")}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releases the section: its serial port is no longer counted as busy.
        /// </summary>
        public void Dispose()
        {
            if (device is INotifyPropertyChanged notifier)
                notifier.PropertyChanged -= Device_PropertyChanged;
            if (!string.IsNullOrEmpty(registeredPort))
                observerService.RemoveActiveCOMPort(registeredPort);
            registeredPort = null;
        }

        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(IDeviceExtendedSettings.SerialPort) or nameof(IDeviceExtendedSettings.IsUsed) or nameof(IDeviceExtendedSettings.Protocol))
                RegisterPort();
        }

        /// <summary>Keeps the activity observer's list of busy COM ports in step with the device.</summary>
        private void RegisterPort()
        {
            if (!string.IsNullOrEmpty(registeredPort))
                observerService.RemoveActiveCOMPort(registeredPort);
            registeredPort = device.IsUsed && (device.Protocol is null || device.Protocol.IsSerialProtocol()) ? device.SerialPort : null;
            if (!string.IsNullOrEmpty(registeredPort))
                observerService.AddActiveCOMPort(registeredPort);
        }

        private static T Read<T>(Dictionary<ESettingKeys, ISettingsElement> settings, ESettingKeys key)
        {
            return settings is not null && settings.TryGetValue(key, out ISettingsElement element) && element is not null ? element.ParseTo<T>() : default;
        }
    }
}
