/*
 * Settings section for a POS terminal. It builds cascading manufacturer, model and protocol pick
 * lists from POSTerminalModel, restores the saved choices from
 * settingsService.POSTerminalSettings, and fills the connection fields. Each selection on the
 * device object raises PropertyChanged, and POSTerminal_PropertyChanged then refills the next list
 * and may select the saved entry, which raises the next change in turn. ValidateAsync and
 * SaveAsync test the connection through RealPOSTerminal and hand either a live device or a
 * NoPOSTerminal to the payment service; SaveAsync also writes the values and persists the Devices
 * group. The constructor passes the stored settings to InitializeDevice before
 * RestorePOSTerminalSettings, which reads and subscribes to this.device.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.ComponentModel;

using Avalonia.Collections;

using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using BuildingBlocks.Enums;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.ActivityObserver;

using PinPadService.Interfaces;

using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Models;

using Common.Enums;
using Common.Interfaces;

using Infrastructure.Services.Payment.Device;
using Infrastructure.Services.GlobalEvents.EventsArgs;

using Infrastructure.Models.BaseModels;
using Infrastructure.Models.SettingsModel;

using Infrastructure.Helpers.Interfaces;

using Infrastructure.Extensions;
using Telbebex.DeviceService.Helpers;

namespace Infrastructure.Models.ViewModel.Devices
{
    public class POSTerminalSettingsModel : CommonDeviceSettingsModel, ISettingsSection, IDeviceCountryChanged
    {
        /// <summary>
        /// Receives the active terminal through SetPOSTerminal from ValidateAsync and SaveAsync,
        /// and is asked in ValidateAsync whether the edited settings differ from the current ones.
        /// </summary>
        private readonly IPaymentService paymentService;

        private readonly IOperations operationsRepository;

        /// <summary>
        /// Taken from settings at construction and replaced by OnDeviceCountryChanged; only the
        /// Manufacturer branch of the property handler reads it, while the other lookups read
        /// settingsService.Country directly.
        /// </summary>
        private ECountries country;

        /// <summary>
        /// Unlike the other two lists this one has no lazy getter, so it stays null until
        /// RestorePOSTerminalSettings fills it; OnDeviceCountryChanged tests for that null.
        /// </summary>
        private AvaloniaList<IKeyValue> posTerminalManufacturers;

        private AvaloniaList<IKeyValue> posTerminalModels;

        private AvaloniaList<IKeyValue> posTerminalConnectionTypes;

        /// <summary>
        /// Starts false and replays its latest value to new subscribers; it is the can-execute
        /// source of the check command, so the command is disabled until a protocol is set and the
        /// terminal is used.
        /// </summary>
        public BehaviorSubject<bool> POSTerminalConnectionIsAvailable { get; } = new BehaviorSubject<bool>(false);

        #region Constructors
        public POSTerminalSettingsModel(
            IPaymentService paymentService,
            IOperations operationsRepository,
            IEventsAggregator eventsAggregator,
            ILoggerService loggerService,
            ISettingsService settingsService,
            ITranslationService translationService,
            IValidationService validationService,
            IModelsService modelsService,
            IActivityObserverService observerService)
            : base(
                  eventsAggregator,
                  loggerService,
                  settingsService,
                  translationService,
                  validationService,
                  modelsService,
                  observerService,
                  EDevices.POSTerminal)
        {
            this.paymentService = paymentService;
            this.operationsRepository = operationsRepository;

            this.country = settingsService.Country;

            // The command runs only while POSTerminalConnectionIsAvailable last pushed true.
            this.CheckPOSTerminalConnectionCommand =
                ReactiveCommand.Create(
                    this.CheckPOSTerminalConnection,
                    this.POSTerminalConnectionIsAvailable);

            // Must come before RestorePOSTerminalSettings, which reads and subscribes to the
            // device object this call is given settings for.
            this.InitializeDevice(settingsService.POSTerminalSettings);

            this.RestorePOSTerminalSettings();
        }
        #endregion

        #region Public properties
        public AvaloniaList<IKeyValue> POSTerminalManufacturers
        {
            get => this.posTerminalManufacturers;
            set => this.RaiseAndSetIfChanged(ref this.posTerminalManufacturers, value);
        }

        public AvaloniaList<IKeyValue> POSTerminalModels
        {
            // Created on first read so that Clear in the property handler never meets a null list.
            get => this.posTerminalModels ??= new AvaloniaList<IKeyValue>();
            set => this.RaiseAndSetIfChanged(ref this.posTerminalModels, value);
        }

        public AvaloniaList<IKeyValue> POSTerminalConnectionTypes
        {
            get => this.posTerminalConnectionTypes ??= new AvaloniaList<IKeyValue>();
            set => this.RaiseAndSetIfChanged(ref this.posTerminalConnectionTypes, value);
        }

        public IDeviceExtendedSettings POSTerminal
        {
            // Wraps the base field device; the PropertyChanged handler is attached once, in
            // RestorePOSTerminalSettings, to whatever instance is held at that time.
            get => this.device;
            set => this.RaiseAndSetIfChanged(ref this.device, value);
        }

        public IReactiveCommand CheckPOSTerminalConnectionCommand { get; }
        #endregion

        #region Public methods
        /// <summary>
        /// With the terminal in use, the result is whether a connection succeeds; the device is
        /// rebuilt and handed to the payment service only when connected and the payment service
        /// reports changed settings. Without use, a NoPOSTerminal is installed and the section
        /// passes with an empty message.
        /// </summary>
        public async Task<SettingsSectionDescription> ValidateAsync()
        {
            if (this.POSTerminal!.IsUsed)
            {
                // Item1 is the connection flag; the error text in Item2 is dropped here, and the
                // failure message below is a fixed localized one.
                bool IsConnected = (await RealPOSTerminal.CheckConnectionAsync(
                    this.POSTerminal,
                    this.settingsService.Country)).Item1;
                // Not Validated & Setting Changed
                if (IsConnected && this.paymentService.POSTerminalSettingsChanged(this.POSTerminal))
                {
                    // Initialize POSTerminal
                    var posTerminal = await RealPOSTerminal.CreateInstanceAsync(
                        this.settingsService,
                        this.loggerService,
                        this.POSTerminal as IDeviceSettings);

                    // Validated
                    if (posTerminal is not null && posTerminal.POSTerminalIsInitialized)
                    {
                        // Set POSTerminal To Service
                        paymentService.SetPOSTerminal(posTerminal);
                    }
                    else
                    {
                        // A passed connection check still counts as failure when the instance is
                        // null or reports it is not initialized.
                        IsConnected = false;
                    }
                }

                // The localized message is built on every path through this branch, but it only
                // matters when IsConnected is false.
                return new SettingsSectionDescription(
                    IsConnected,
                    this.GetType(),
                    $"{this.translationService.LocalizeInterface("strPOSTerminal")}: {this.translationService.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem")}");
            }
            else
            {
                this.paymentService.SetPOSTerminal(new NoPOSTerminal());

                return new SettingsSectionDescription(
                    true,
                    this.GetType(),
                    string.Empty);
            }
        }

        /// <summary>
        /// Steps run in order: serial port check, write values, test connection, create device,
        /// hand it to the payment service, persist the file. Every failure, including the
        /// exceptions thrown below, is logged and returned as a failed description carrying the
        /// exception message, and the file update is then skipped even though the in-memory
        /// settings already hold the new values.
        /// </summary>
        public async Task<SettingsSectionDescription> SaveAsync()
        {
            try
            {
                // Returns early only when the check fails and supplies a description; a failure
                // with a null description lets the save continue.
                if (!SerialPortIsUnique(out SettingsSectionDescription? result))
                {
                    if (result is not null)
                    {
                        return result;
                    }
                }

                #region Set POSTerminal Settings
                // Stored as false when there is no device object at all.
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIsUsed].SetValue<bool>(this.POSTerminal is not null && this.POSTerminal.IsUsed);
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalManufacturer].SetValue<IKeyValue>(this.POSTerminal?.Manufacturer);
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModel].SetValue<IKeyValue>(this.POSTerminal?.Model);
                // The model's name is kept beside its key; the property handler later matches
                // models against this pair.
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModelString].SetValue<string>(this.POSTerminal?.Model?.GetModelName());
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalProtocol].SetValue<IKeyValue>(this.POSTerminal?.Protocol);
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalSerialPort].SetValue<string>(this.POSTerminal?.SerialPort);
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalBaudRate].SetValue<int>(this.POSTerminal?.BaudRate);
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIPAddress].SetValue<string>(this.POSTerminal?.IPAddress);
                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIPPort].SetValue<int>(this.POSTerminal?.IPPort);
                #endregion

                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIsUsed].SetValue<bool>(this.POSTerminal?.IsUsed);

                IPOSTerminalDevice posTerminal;
                // The branch is chosen from the value just written to settings, not from the
                // device object.
                if (this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIsUsed].ParseTo<bool>())
                {
                    // Validate POSTerminal
                    (bool isAvailable, string message) = await RealPOSTerminal.CheckConnectionAsync(
                                POSTerminal,
                                this.settingsService.Country);

                    if (!isAvailable)
                    {
                        throw new Exception($"{this.translationService.LocalizeInterface("strPOSTerminal")}: {message}");
                    }

                    // Initialize new POSTerminal
                    var tmp = await RealPOSTerminal.CreateInstanceAsync(
                        this.settingsService,
                        this.loggerService);

                    if (tmp is null || !tmp.POSTerminalIsInitialized)
                    {
                        throw new Exception($"{this.translationService.LocalizeInterface("strPOSTerminal")}: {this.translationService.LocalizeInterface("msgUnSuccessfulConnection")}");
                    }

                    posTerminal = tmp;
                }
                else
                {
                    // Initialize NoPOSTerminal
                    posTerminal = new NoPOSTerminal();
                }

                // Set POSTerminal To Service
                this.paymentService.SetPOSTerminal(posTerminal);

                // Update Settings File
                this.settingsService.UpdateSettings(ESettingGroups.Devices);

                return new SettingsSectionDescription(
                    true,
                    this.GetType(),
                    string.Empty);
            }
            catch (Exception ex)
            {
                this.loggerService.RegisterError(this, ex);

                return new SettingsSectionDescription(
                    false,
                    this.GetType(),
                    ex.Message);
            }
        }

        /// <summary>
        /// Clears IsUsed and saves on a thread-pool thread, so SaveAsync takes its NoPOSTerminal
        /// branch; the description SaveAsync returns is discarded.
        /// </summary>
        public Task DisableAsync()
        {
            return Task.Run(async () =>
            {
                this.POSTerminal!.IsUsed = false;

                await this.SaveAsync();
            });
        }
        #endregion

        #region Private methods - Command Handlers
        /// <summary>
        /// Pushing false first disables the command while the check runs, and the busy flag
        /// brackets the work so the UI can show progress. The result is broadcast as a
        /// DeviceConnectionEventArgs rather than returned. The command is re-enabled at the end
        /// without re-testing protocol or use.
        /// </summary>
        private async void CheckPOSTerminalConnection()
        {
            this.POSTerminalConnectionIsAvailable.OnNext(false);

            this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

            (bool isConnected, string errorMessage) = await RealPOSTerminal
                .CheckConnectionAsync(
                    this.POSTerminal,
                    this.settingsService.Country);

            this.eventsAggregator.InvokeCallBacks(new DeviceConnectionEventArgs(
                EDevices.POSTerminal,
                isConnected,
                errorMessage));

            this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            this.POSTerminalConnectionIsAvailable.OnNext(true);
        }
        #endregion

        #region Private methods
        private void RestorePOSTerminalSettings()
        {
            // Subscribe To POSTerminal PropertyChanged Event
            if (this.device is INotifyPropertyChanged notifier)
            {
                // Subscribing before the manufacturer is restored below is what makes that
                // assignment cascade into the model, protocol and connection fields.
                notifier.PropertyChanged += POSTerminal_PropertyChanged;
            }

            // Initialize POSTerminalManufacturers
            this.posTerminalManufacturers = new AvaloniaList<IKeyValue>();
            // Each manufacturer available for the converted country becomes a key-value entry with
            // its display name as Key.
            foreach (IPinPadManufacturer item in POSTerminalModel.GetPOSTerminalManufacturers(this.settingsService.Country.Convert()))
            {
                this.posTerminalManufacturers.Add(new KeyValueModel
                {
                    Key = item.Name,
                    Value = item.Manufacturer
                });

                // Matching is by the enum's text against the stored string, so a saved value
                // absent from this country's list leaves the manufacturer unset.
                if (item.Manufacturer.ToString().Equals(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalManufacturer].ParseTo<string>()))
                {
                    // [^1] is the entry just added; assigning it raises PropertyChanged and fills
                    // the model list.
                    this.device!.Manufacturer = this.posTerminalManufacturers[^1];
                }
            }

            (this.POSTerminal as DeviceSettingsModel)?.RegisterValidationData<DeviceSettingsModel, string?>(
                nameof(this.POSTerminal.IPAddress),
                () => !string.IsNullOrEmpty(this.POSTerminal.IPAddress) && !this.validationService.IsValidIPAddress(this.POSTerminal.IPAddress),
                "msgInvalidIPAddress");

            (this.POSTerminal as DeviceSettingsModel)?.RegisterValidationData<DeviceSettingsModel, int>(
                nameof(this.POSTerminal.IPPort),
                () => !this.validationService.IsValidIPPort(this.POSTerminal.IPPort),
                "msgInvalidIPPort");
        }

        /// <summary>
        /// Drives the cascade: each assignment made in one branch raises PropertyChanged again and
        /// enters the next branch, so a restored manufacturer can in turn restore the model, the
        /// protocol and the port or address.
        /// </summary>
        private void POSTerminal_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(this.POSTerminal.Manufacturer):

                    // Clearing the list does not reset POSTerminal.Model; only a matching saved
                    // entry below replaces it.
                    this.POSTerminalModels.Clear();
                    if (this.POSTerminal?.Manufacturer is not null)
                    {
                        foreach (IDefaultPinPadConfiguration? item in
                            POSTerminalModel.GetPOSTerminalModels(
                                this.POSTerminal.Manufacturer?.Value?.ToString(),
                                this.country.Convert()))
                        {
                            this.POSTerminalModels.Add(new KeyValueModel
                            {
                                Key = item.Name,
                                Value = item.PinPadType
                            });

                            // Compares the library entry with both the stored model key and the
                            // stored model name.
                            if (item.Equals(
                                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModel].ParseTo<string>(),
                                this.settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModelString].ParseTo<string>()))
                            {
                                // Raises the Model change, which fills the protocol list.
                                this.POSTerminal.Model = this.POSTerminalModels[^1];
                            }
                        }
                    }
                    break;

                case nameof(this.POSTerminal.Model):

                    // Rebuilt from the protocols the selected manufacturer and model support.
                    this.POSTerminalConnectionTypes.Clear();
                    if (this.POSTerminal?.Model is not null)
                    {
                        foreach (IConfiguration item in
                            POSTerminalModel.GetSupportedProtocols(
                                this.POSTerminal?.Manufacturer?.Value?.ToString(),
                                this.POSTerminal?.Model?.Value?.ToString()))
                        {
                            this.POSTerminalConnectionTypes.Add(new KeyValueModel
                            {
                                Key = item.Name,
                                Value = item.Type
                            });

                            // Restores the saved protocol when its enum text matches the stored
                            // value.
                            if (item.Type.ToString().Equals(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalProtocol].ParseTo<string>()))
                            {
                                if (this.POSTerminal is not null)
                                {
                                    this.POSTerminal.Protocol = this.POSTerminalConnectionTypes[^1];
                                }
                            }
                        }
                    }
                    // With no protocol chosen and a single option, that option is taken; for
                    // example a model offering only Serial gets Serial selected, which in turn
                    // fills the serial fields.
                    if (this.POSTerminal?.Protocol?.Value is null && this.POSTerminalConnectionTypes.Count == 1)
                    {
                        if (this.POSTerminal is not null)
                        {
                            this.POSTerminal.Protocol = this.POSTerminalConnectionTypes[0];
                        }
                    }
                    break;

                case nameof(this.POSTerminal.Protocol):
                    if (this.POSTerminal is not null &&
                        this.POSTerminal.Protocol is not null)
                    {
                        // Both lookups resolve library objects from the selected keys' text; the
                        // branches below assume the model resolves to non-null.
                        IPinPadManufacturer? _manufacturer = POSTerminalModel
                            .ParseToPOSTerminalManufacturer(this.POSTerminal!.Manufacturer?.Value?.ToString());

                        IDefaultPinPadConfiguration? _model = POSTerminalModel
                            .ParseToPOSTerminalModel(_manufacturer, this.POSTerminal!.Model?.Value?.ToString());

                        switch (this.POSTerminal!.Protocol.Value)
                        {
                            case SupportedCommunicationEnum.Serial:
                                // A baud rate of 0 is treated as unset and replaced by the model's
                                // default.
                                if (this.POSTerminal.BaudRate == 0)
                                {
                                    this.POSTerminal.BaudRate = _model!.GetDefaultBaudRate();
                                }
                                string port = settingsService.POSTerminalSettings[ESettingKeys.POSTerminalSerialPort].ParseTo<string>();
                                // The saved port is reused only when the model matches the saved
                                // model and the port is still in COMPorts; for example a saved
                                // port no longer listed gives an empty port.
                                this.POSTerminal.SerialPort = _model!.Equals(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModel].ParseTo<string>(), settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModelString].ParseTo<string>())
                                    && COMPorts.Contains(port)
                                    ? port
                                    : string.Empty;
                                break;

                            case SupportedCommunicationEnum.Ethernet:
                                // The saved address is restored only for the saved model; any
                                // other model starts empty.
                                this.POSTerminal.IPAddress = _model!.Equals(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModel].ParseTo<string>(), settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModelString].ParseTo<string>())
                                    ? settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIPAddress].ParseTo<string>()
                                    : string.Empty;

                                // The saved port is used when its stored text is non-empty and the
                                // model matches; otherwise the model's default port applies.
                                this.POSTerminal.IPPort = !string.IsNullOrEmpty(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIPPort].ParseTo<string>())
                                    && _model!.Equals(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModel].ParseTo<string>(), settingsService.POSTerminalSettings[ESettingKeys.POSTerminalModelString].ParseTo<string>())
                                    ? settingsService.POSTerminalSettings[ESettingKeys.POSTerminalIPPort].ParseTo<int>()
                                    : _model!.GetDefaultIPPort();
                                break;
                        }
                    }
                    break;

                case nameof(this.POSTerminal.IsUsed):
                case nameof(this.POSTerminal.IsManufacturerSelected):
                case nameof(this.POSTerminal.IsModelSelected):
                case nameof(this.POSTerminal.IsProtocolSet):
                    // The check command is enabled only when a protocol is set and the terminal is
                    // in use.
                    this.POSTerminalConnectionIsAvailable.OnNext(this.POSTerminal.IsProtocolSet && this.POSTerminal.IsUsed);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the manufacturer list for the new country and reselects the saved manufacturer,
        /// which cascades through the property handler as at startup.
        /// </summary>
        public void OnDeviceCountryChanged(ECountries newCountry)
        {
            // Set before the list is rebuilt because the Manufacturer branch reads this field when
            // it lists models.
            this.country = newCountry;

            // The list is null only before RestorePOSTerminalSettings has run.
            if (this.POSTerminalManufacturers is not null)
            {
                this.POSTerminalManufacturers.Clear();
                foreach (IPinPadManufacturer item in POSTerminalModel
                    .GetPOSTerminalManufacturers(this.country.Convert()))
                {
                    this.POSTerminalManufacturers.Add(new KeyValueModel
                    {
                        Key = item.Name,
                        Value = item.Manufacturer
                    });

                    if (item.Manufacturer.ToString().Equals(settingsService.POSTerminalSettings[ESettingKeys.POSTerminalManufacturer].ParseTo<string>()))
                    {
                        // Raises the Manufacturer change only when the saved manufacturer exists
                        // for the new country.
                        this.POSTerminal!.Manufacturer = this.POSTerminalManufacturers[^1];
                    }
                }
            }
        }
        #endregion
    }
}
