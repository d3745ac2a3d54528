/*
 * Holds the main window's state: a menu built by the subclass, the list of open screens, and
 * footer indicators. Screens open through OpenOperation, which sends any entry to the settings
 * screen while the licence is inactive, reuses or creates a screen, records its view model and
 * hooks its ViewClosing. OperationClosing undoes that and renumbers the later screens. Each open
 * screen's Alt+digit hot key comes from its position, and every change is reported through the
 * hot-key events so the view can rebind its gestures. Licence, busy, device, AxisCloud and
 * settings events refresh the footer through property-changed notifications, and Dispose unhooks
 * them all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using AvaloniaControls11.Services.MainWindow;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Services.GlobalEvents.EventsArgs;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Protective;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.Navigation;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.ViewModels
{
    /// <summary>
    /// Base of the main window's view model: the main menu, the open screens (active operations)
    /// with their hot keys, navigation between them, and the footer: licence, internet, fiscal
    /// device, card terminal, scales, AxisCloud, backup, version, language and clock.
    /// While the licence is not active, every menu entry opens the settings (licence section).
    /// </summary>
    public abstract class AbstractMainWindowViewModel : ReactiveObject, IDisposable
    {
        protected readonly ISettingsService settingsService;
        protected readonly IConfigurationService configuration;
        protected readonly ITranslationService translationService;
        protected readonly IEventsAggregator eventsAggregator;
        protected readonly IAvaloniaNavigationService navigationService;
        protected readonly IProtectiveService protectiveService;
        protected readonly INetworkService networkService;
        protected readonly IDialogBoxService dialogBoxService;
        protected readonly IMainWindowProvider mainWindowProvider;

        /// <summary>
        /// This is the most instances of one non-single menu entry that may be open at once. The
        /// constructor clamps it to at least 1.
        /// </summary>
        private readonly int menuItemsSeries;
        /// <summary>
        /// Maps each open screen to its view model so that a closing view model can be traced back
        /// to its screen and disposed. Screens whose view's DataContext is not a ViewModelBase are
        /// not in this map.
        /// </summary>
        private readonly Dictionary<IMainMenuItem, ViewModelBase> openViewModels = new();
        private IMainMenuItem selectedItem;
        private IMainMenuItem selectedActiveOperation;
        private Control content;
        private string explanation = string.Empty;
        private bool isBusy;
        private bool isOnlineMode;
        private bool isLanguagesPanelVisible;
        private IKeyValue selectedLanguage;
        private bool isNewAppVersionAvailable;
        /// <summary>
        /// Holds the version text reported by the server, which is shown in the version tooltip.
        /// </summary>
        private string lastAppVersion;
        /// <summary>
        /// Stores the last reported state of each device. A device with no entry reads as not
        /// connected and has no description.
        /// </summary>
        private readonly Dictionary<EDevices, (bool isConnected, string description)> devices = new();
        private readonly IPaymentService paymentService;
        private readonly IAxisCloudService axisCloudService;

        protected AbstractMainWindowViewModel(ISettingsService settingsService, IConfigurationService configuration, ITranslationService translationService,
            IEventsAggregator eventsAggregator, IAvaloniaNavigationService navigationService, IProtectiveService protectiveService,
            INetworkService networkService, IDialogBoxService dialogBoxService, IMainWindowProvider mainWindowProvider, int menuItemsSeries)
        {
            this.settingsService = settingsService;
            this.configuration = configuration;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.navigationService = navigationService;
            this.protectiveService = protectiveService;
            this.networkService = networkService;
            this.dialogBoxService = dialogBoxService;
            this.mainWindowProvider = mainWindowProvider;
            // With 0 or a negative value the series becomes 1, so a second press on an open entry
            // just shows the screen that is already open.
            this.menuItemsSeries = Math.Max(1, menuItemsSeries);

            // InitMenuItems and InitDefaultView are called from this base constructor. They
            // therefore run before the derived constructor's body, so overrides cannot rely on
            // fields that body sets.
            MenuItems = InitMenuItems();
            // The display text of each language is the localized name of its enum value.
            SupportedLanguages = settingsService.SupportedLanguages
                .Select(l => (IKeyValue)new KeyValueModel(translationService.LocalizeInterface(l.EnumValue.ToString()), l)).ToList();
            // The field is set directly so that the property setter's side effects (saving the
            // language, closing the panel) do not run during construction. If no language matches,
            // this is null.
            selectedLanguage = SupportedLanguages.FirstOrDefault(l => Equals(l.Value, settingsService.AppLanguage));

            MainMenuItemPressedCommand = ReactiveCommand.Create<IMainMenuItem>(OpenOperation);
            ActivateOperationCommand = ReactiveCommand.Create<KeyGesture>(ActivateOperation);
            GoToSettingsCommand = ReactiveCommand.Create<ESettingsParameters>(GoToSettings);
            CheckConnectionCommand = ReactiveCommand.CreateFromTask(CheckConnectionAsync);
            GoToYouTubeCommand = ReactiveCommand.Create(() => OpenUrl(configuration.LessonsURL));
            UpdateAppCommand = ReactiveCommand.Create(() => OpenUrl(configuration.NewAppURL));
            ToggleLanguagesPopupCommand = ReactiveCommand.Create(() => { IsLanguagesPanelVisible = !IsLanguagesPanelVisible; });
            // Both streams emit at once through StartWith(0) and then every second. The time uses
            // 24-hour HH:mm, and the date format is read from the settings at each tick, so a
            // changed format shows up within a second.
            AppTime = Observable.Interval(TimeSpan.FromSeconds(1)).StartWith(0).Select(_ => DateTime.Now.ToString("HH:mm"));
            AppDate = Observable.Interval(TimeSpan.FromSeconds(1)).StartWith(0).Select(_ => DateTime.Now.ToString(settingsService.DateFormat));

            // Every subscription made here is removed in Dispose, so a new one needs a matching
            // removal there.
            protectiveService.LicenseStateChanged += LicenseStateChanged;
            eventsAggregator.AddCallBack<IsBusyStateChangedEventArgs>(BusyStateChanged);
            eventsAggregator.AddCallBack<DeviceConnectionEventArgs>(DeviceConnectionChanged);
            eventsAggregator.AddCallBack<SettingsParameterChangedEventArgs>(SettingsParameterChanged);
            Content = InitDefaultView();
            // The discarded tasks do not fault, because both methods catch their own exceptions. A
            // missing activation service leaves the version footer unchanged.
            _ = CheckConnectionAsync();
            _ = CheckAppVersionAsync(Splat.Locator.Current.GetService(typeof(IActivationService)) as IActivationService);

            // The fiscal device and the card terminal report whether they opened (at start and after
            // their settings are saved).
            paymentService = Splat.Locator.Current.GetService(typeof(IPaymentService)) as IPaymentService;
            if (paymentService is not null)
            {
                // The initial device states are taken here. After this, only events update them.
                devices[EDevices.FiscalDevice] = (paymentService.FiscalDeviceInitialized, string.Empty);
                devices[EDevices.POSTerminal] = (paymentService.POSTerminalInitialized, string.Empty);
                paymentService.DeviceInitializedStateChanged += DeviceInitializedStateChanged;
            }

            // The AxisCloud mark follows its listener (started and stopped by the start and the device settings).
            axisCloudService = Splat.Locator.Current.GetService(typeof(IAxisCloudService)) as IAxisCloudService;
            if (axisCloudService is not null)
            {
                axisCloudService.ConnectionStateChanged += AxisCloudConnectionStateChanged;
            }
        }

        /// <summary>Occurs when a screen that takes the whole window was opened (the main menu collapses).</summary>
        public event Action FullScreenViewAdded;

        /// <summary>Occurs when an open screen got a hot key.</summary>
        public event Action<KeyGesture> ActiveOperationHotKeyAdded;

        /// <summary>Occurs when an open screen's hot key was released.</summary>
        public event Action<KeyGesture> ActiveOperationHotKeyDeleted;

        /// <summary>Occurs when an open screen's hot key changes (old, new).</summary>
        public event Action<KeyGesture, KeyGesture> ActiveOperationHotKeyChanging;

        #region Properties

        public List<IMainMenuItem> MenuItems { get; }

        /// <summary>Gets the open screens, in the order they were opened.</summary>
        public ObservableCollection<IMainMenuItem> ActiveOperations { get; } = new();

        /// <summary>
        /// This is the menu entry last opened through OpenOperation.
        /// </summary>
        public IMainMenuItem SelectedItem { get => selectedItem; set => this.RaiseAndSetIfChanged(ref selectedItem, value); }

        /// <summary>Gets or sets the open screen shown.</summary>
        public IMainMenuItem SelectedActiveOperation
        {
            get => selectedActiveOperation;
            set
            {
                // The order is: deselect the old screen, store the new one, select it, then swap
                // Content. A null value, such as after the last screen closes, shows a newly built
                // default view.
                selectedActiveOperation?.UpdateSelection(false);
                this.RaiseAndSetIfChanged(ref selectedActiveOperation, value);
                value?.UpdateSelection(true);
                Content = value?.Content ?? InitDefaultView();
            }
        }

        /// <summary>Gets the content shown in the window.</summary>
        public Control Content { get => content; private set => this.RaiseAndSetIfChanged(ref content, value); }

        /// <summary>Gets or sets the explanation shown in the footer.</summary>
        public string Explanation { get => explanation; set => this.RaiseAndSetIfChanged(ref explanation, value ?? string.Empty); }

        public bool IsBusy { get => isBusy; private set => this.RaiseAndSetIfChanged(ref isBusy, value); }

        /// <summary>Gets the licence state for the footer.</summary>
        public string LicenseData => protectiveService.IsActiveLicense
            ? $"{translationService.LocalizeInterface("strLicenseActiveUntil")} {protectiveService.ExpirationDate.ToString(settingsService.DateFormat)}"
            : translationService.LocalizeInterface("strLicenseInactive");

        /// <summary>
        /// WorkingModeToolTip is computed from the same flag, so it is raised as well.
        /// </summary>
        public bool IsOnlineMode { get => isOnlineMode; private set { this.RaiseAndSetIfChanged(ref isOnlineMode, value); this.RaisePropertyChanged(nameof(WorkingModeToolTip)); } }

        public string WorkingModeToolTip => translationService.LocalizeInterface(isOnlineMode ? "strOnlineMode" : "strOfflineMode");

        /// <summary>
        /// These device properties read the devices map. DeviceConnectionChanged refreshes them all
        /// at once.
        /// </summary>
        public bool IsFiscalDeviceConnected => DeviceState(EDevices.FiscalDevice).isConnected;
        public string FiscalDeviceConnectedToolTip => DeviceToolTip(EDevices.FiscalDevice, "strFiscalDevice");
        public bool IsPOSTerminalConnected => DeviceState(EDevices.POSTerminal).isConnected;
        public string POSTerminalConnectedToolTip => DeviceToolTip(EDevices.POSTerminal, "strPOSTerminal");
        public bool IsScalesConnected => DeviceState(EDevices.Scales).isConnected;
        public string ScalesConnectedToolTip => DeviceToolTip(EDevices.Scales, "strScales");

        /// <summary>Gets a value indicating whether the AxisCloud listener serves the phone application.</summary>
        public bool IsAxisCloudConnected => axisCloudService?.IsConnected ?? false;
        /// <summary>
        /// A status description from the service takes precedence over the generic connected or
        /// not-connected text.
        /// </summary>
        public string AxisCloudConnectedToolTip => string.IsNullOrEmpty(axisCloudService?.StatusDescription)
            ? translationService.LocalizeInterface(IsAxisCloudConnected ? "strAxisCloudConnected" : "strAxisCloudNotConnected")
            : axisCloudService.StatusDescription;

        /// <summary>Gets a value indicating whether the database is backed up at every start.</summary>
        public bool IsAutoBackupEnabled => settingsService.AppSettings.TryGetValue(ESettingKeys.UpdateOption, out ISettingsElement option)
            && option.ParseTo<int>() == (int)EBackUpOptions.EveryStart;
        public string BackupToolTip => translationService.LocalizeInterface(IsAutoBackupEnabled ? "strAutoBackupEnabled" : "strAutoBackupDisabled");

        /// <summary>
        /// The server's version text is shown when it is newer; otherwise the assembly version of
        /// this program is shown.
        /// </summary>
        public string AppVersionToolTip => IsNewAppVersionAvailable
            ? $"{translationService.LocalizeInterface("strNewVersionAvailable")} {lastAppVersion}"
            : $"{translationService.LocalizeInterface("strVersion")} {AppVersion}";

        /// <summary>Gets a value indicating whether the version server reported a version newer than this program's.</summary>
        public bool IsNewAppVersionAvailable
        {
            get => isNewAppVersionAvailable;
            protected set
            {
                this.RaiseAndSetIfChanged(ref isNewAppVersionAvailable, value);
                // The tooltip depends on this flag, so it is raised too.
                this.RaisePropertyChanged(nameof(AppVersionToolTip));
            }
        }

        /// <summary>Gets the version of the program (the assembly of its main window's view model).</summary>
        private Version AppVersion => GetType().Assembly.GetName().Version;

        public IReadOnlyList<IKeyValue> SupportedLanguages { get; }

        /// <summary>Gets or sets the interface language (stored in the settings).</summary>
        public IKeyValue SelectedLanguage
        {
            get => selectedLanguage;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedLanguage, value);
                // The language is saved only when it actually changes. LicenseData is raised
                // because its text is localized.
                if (value?.Value is ELanguages language && language != settingsService.AppLanguage)
                {
                    settingsService.AppLanguage = language;
                    this.RaisePropertyChanged(nameof(LicenseData));
                }

                // The panel closes on every assignment, including reselecting the same language or
                // null.
                IsLanguagesPanelVisible = false;
            }
        }

        public bool IsLanguagesPanelVisible { get => isLanguagesPanelVisible; set => this.RaiseAndSetIfChanged(ref isLanguagesPanelVisible, value); }

        public IObservable<string> AppTime { get; }
        public IObservable<string> AppDate { get; }

        public ReactiveCommand<IMainMenuItem, Unit> MainMenuItemPressedCommand { get; }
        public ReactiveCommand<KeyGesture, Unit> ActivateOperationCommand { get; }
        public ReactiveCommand<ESettingsParameters, Unit> GoToSettingsCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckConnectionCommand { get; }
        public ReactiveCommand<Unit, Unit> GoToYouTubeCommand { get; }
        public ReactiveCommand<Unit, Unit> UpdateAppCommand { get; }
        public ReactiveCommand<Unit, Unit> ToggleLanguagesPopupCommand { get; }

        #endregion

        /// <inheritdoc/>
        public void Dispose()
        {
            protectiveService.LicenseStateChanged -= LicenseStateChanged;
            if (paymentService is not null)
            {
                paymentService.DeviceInitializedStateChanged -= DeviceInitializedStateChanged;
            }

            if (axisCloudService is not null)
            {
                axisCloudService.ConnectionStateChanged -= AxisCloudConnectionStateChanged;
            }

            eventsAggregator.RemoveCallBack<IsBusyStateChangedEventArgs>(BusyStateChanged);
            eventsAggregator.RemoveCallBack<DeviceConnectionEventArgs>(DeviceConnectionChanged);
            eventsAggregator.RemoveCallBack<SettingsParameterChangedEventArgs>(SettingsParameterChanged);
            // Each view model is unhooked before it is disposed, so disposing it never calls back
            // into OperationClosing. The loop iterates over a copy of the values.
            foreach (ViewModelBase viewModel in openViewModels.Values.ToList())
            {
                viewModel.ViewClosing -= OperationClosing;
                viewModel.Dispose();
            }

            openViewModels.Clear();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks the version server for the last version of the program and shows in the footer
        /// whether it is newer than this one; without an answer the footer stays as it is.
        /// </summary>
        public async Task CheckAppVersionAsync(IActivationService activationService)
        {
            try
            {
                IVersionResponse response = activationService is null ? null : await activationService.GetActualAppVersionAsync();
                // All four checks must pass. A version text that does not parse leaves both the
                // stored text and the flag unchanged.
                if (response is not null && response.StatusCode == System.Net.HttpStatusCode.OK && response.ErrorType == EActivationErrors.None
                    && Version.TryParse(response.Version, out Version lastVersion))
                {
                    lastAppVersion = response.Version;
                    // Version compares numerically, so 2.10.0 counts as newer than 2.9.0, although
                    // a string comparison would say otherwise.
                    IsNewAppVersionAvailable = lastVersion > AppVersion;
                }
            }
            catch (Exception)
            {
                // The version server can not be reached: nothing is known of a newer version.
            }
        }

        /// <summary>Builds the main menu.</summary>
        protected abstract List<IMainMenuItem> InitMenuItems();

        /// <summary>Builds the view shown when no screen is open.</summary>
        protected abstract Control InitDefaultView();

        /// <summary>Gets the full type name of the settings screen's view model.</summary>
        protected abstract string GetSettingsViewModelFullPath();

        /// <summary>
        /// Opens the screen of a menu entry (the settings while the licence is not active). An entry
        /// opened already is shown again when it is single; otherwise another instance opens, up to
        /// the series size, each with its own hot key (Alt+1, Alt+2, ...).
        /// </summary>
        protected void OpenOperation(IMainMenuItem item)
        {
            if (item is null)
            {
                return;
            }

            string settingsPath = GetSettingsViewModelFullPath();
            // Without an active licence, any entry other than settings is replaced by the settings
            // entry. If the menu has no settings entry, the original entry opens.
            if (!protectiveService.IsActiveLicense && item.ViewModelPath != settingsPath)
            {
                item = MenuItems.FirstOrDefault(m => m.ViewModelPath == settingsPath) ?? item;
            }

            SelectedItem = item;
            // Instances are counted by view model path, not by menu entry object.
            List<IMainMenuItem> opened = ActiveOperations.Where(o => o.ViewModelPath == item.ViewModelPath).ToList();
            // Example with a series of 3 and a non-single entry: with two instances open, a third
            // opens; with three open, the last opened one is shown instead. A single entry that is
            // already open is simply shown again.
            if (opened.Count > 0 && (item.IsSingleton || opened.Count >= menuItemsSeries))
            {
                SelectedActiveOperation = opened.Last();
                return;
            }

            // The open screen is a new model copied from the menu entry. It starts with no key and
            // the Alt modifier, and UpdateHotKey assigns its key from its position.
            Control view = navigationService.NavigateTo(item.ViewModelPath);
            MainMenuItemModel operation = new(item.Title, item.MenuExplanation, item.ViewModelPath, Key.None, KeyModifiers.Alt, item.IconPath,
                item.IsSingleton, item.IsFullScreenMode);
            operation.UpdateContent(view);
            operation.UpdateTitle(translationService.LocalizeInterface(item.Title));
            // Only view models derived from ViewModelBase are tracked. Other screens are not
            // removed by OperationClosing.
            if (view.DataContext is ViewModelBase viewModel)
            {
                openViewModels[operation] = viewModel;
                viewModel.ViewClosing += OperationClosing;
            }

            ActiveOperations.Add(operation);
            // The new screen's position is Count - 1, so the first nine open screens get Alt+1 to
            // Alt+9.
            UpdateHotKey(operation, ActiveOperations.Count - 1);
            SelectedActiveOperation = operation;
            if (item.IsFullScreenMode)
            {
                FullScreenViewAdded?.Invoke();
            }
        }

        private void ActivateOperation(KeyGesture gesture)
        {
            if (gesture is null)
            {
                return;
            }

            // An open screen with this gesture wins over a menu entry. If neither has it,
            // OpenOperation gets null and returns.
            IMainMenuItem active = ActiveOperations.FirstOrDefault(o => o.HotKey == gesture.Key && o.HotKeyModifier == gesture.KeyModifiers);
            if (active is not null)
            {
                SelectedActiveOperation = active;
                return;
            }

            OpenOperation(MenuItems.FirstOrDefault(m => m.HotKey == gesture.Key && m.HotKeyModifier == gesture.KeyModifiers));
        }

        private void OperationClosing(string viewId)
        {
            // viewId is the view model's full type name, which several instances of one screen
            // share. The selected screen is preferred; otherwise the first match in the map
            // closes.
            KeyValuePair<IMainMenuItem, ViewModelBase> closed = openViewModels.FirstOrDefault(p => p.Value.GetType().FullName == viewId && p.Key == SelectedActiveOperation);
            if (closed.Key is null)
            {
                closed = openViewModels.FirstOrDefault(p => p.Value.GetType().FullName == viewId);
            }

            if (closed.Key is null)
            {
                return;
            }

            closed.Value.ViewClosing -= OperationClosing;
            openViewModels.Remove(closed.Key);
            // A cached view model hands its view back to the navigation cache before it is
            // disposed.
            if (closed.Value.IsCached && closed.Key.Content is Control view)
            {
                navigationService.AddToCache(view);
            }

            closed.Value.Dispose();
            // The index is read before the removal, so renumbering starts at the gap.
            int index = ActiveOperations.IndexOf(closed.Key);
            ActiveOperations.Remove(closed.Key);
            if (closed.Key.HotKey != Key.None)
            {
                // Example: closing the 2nd of 4 screens first reports Alt+2 as deleted. The loop
                // then reports Alt+3 changing to Alt+2 and Alt+4 changing to Alt+3.
                ActiveOperationHotKeyDeleted?.Invoke(new KeyGesture(closed.Key.HotKey, closed.Key.HotKeyModifier));
            }

            for (int i = index; i < ActiveOperations.Count; i++)
            {
                UpdateHotKey(ActiveOperations[i], i);
            }

            // The last open screen is shown, or the default view when no screen is left.
            SelectedActiveOperation = ActiveOperations.LastOrDefault();
        }

        private void UpdateHotKey(IMainMenuItem operation, int index)
        {
            // Index 0 gives D1 and index 8 gives D9, since Key.D1 to Key.D9 are consecutive
            // values. From index 9 on, a screen has no key.
            Key key = index < 9 ? Key.D1 + index : Key.None;
            // An unchanged key raises no event.
            if (operation.HotKey == key)
            {
                return;
            }

            KeyGesture old = operation.HotKey == Key.None ? null : new KeyGesture(operation.HotKey, operation.HotKeyModifier);
            operation.UpdateHotKey(key);
            KeyGesture current = key == Key.None ? null : new KeyGesture(key, operation.HotKeyModifier);
            // An old and a new key make a change. Only a new key is an addition, for example the
            // tenth screen moving into ninth place. Only an old key is a deletion.
            if (old is not null && current is not null)
            {
                ActiveOperationHotKeyChanging?.Invoke(old, current);
            }
            else if (current is not null)
            {
                ActiveOperationHotKeyAdded?.Invoke(current);
            }
            else if (old is not null)
            {
                ActiveOperationHotKeyDeleted?.Invoke(old);
            }
        }

        private void GoToSettings(ESettingsParameters parameter)
        {
            OpenOperation(MenuItems.FirstOrDefault(m => m.ViewModelPath == GetSettingsViewModelFullPath()));

            // Without an active licence the settings stay on the licence section.
            if (protectiveService.IsActiveLicense)
            {
                // The parameter event, which picks the settings section, is sent only with an
                // active licence.
                eventsAggregator.InvokeCallBacks(new SettingsParameterChangedEventArgs(parameter));
            }
        }

        private async Task CheckConnectionAsync()
        {
            try
            {
                IsOnlineMode = await networkService.CheckConnectionAsync();
            }
            catch (Exception)
            {
                // Any failure of the check is shown as offline mode.
                IsOnlineMode = false;
            }
        }

        private static void OpenUrl(string url)
        {
            // Only absolute, well-formed URLs are opened, and shell execution hands them to the
            // system's default handler. An empty setting does nothing.
            if (!string.IsNullOrEmpty(url) && Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                try
                {
                    Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // No browser can be started on this machine.
                }
            }
        }

        private (bool isConnected, string description) DeviceState(EDevices device) =>
            devices.TryGetValue(device, out var state) ? state : (false, string.Empty);

        private string DeviceToolTip(EDevices device, string nameKey)
        {
            (bool isConnected, string description) = DeviceState(device);
            // This gives the localized device name followed by either the reported description or
            // the generic connected or not-connected text.
            return $"{translationService.LocalizeInterface(nameKey)}: " +
                (string.IsNullOrEmpty(description) ? translationService.LocalizeInterface(isConnected ? "strConnected" : "strNotConnected") : description);
        }

        private void LicenseStateChanged() => this.RaisePropertyChanged(nameof(LicenseData));

        private void BusyStateChanged(IsBusyStateChangedEventArgs args) => IsBusy = args.IsBusy;

        private void DeviceConnectionChanged(DeviceConnectionEventArgs args)
        {
            devices[args.Device] = (args.IsConnected, args.Description);
            // An empty property name raises a change for every property, which refreshes all
            // device marks at once.
            this.RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// The update is posted to the UI thread so that the property-changed notifications reach
        /// the bindings there.
        /// </summary>
        private void DeviceInitializedStateChanged(EDevices device, bool isInitialized) =>
            Avalonia.Threading.Dispatcher.UIThread.Post(() => DeviceConnectionChanged(new DeviceConnectionEventArgs(device, isInitialized, string.Empty)));

        /// <summary>
        /// The argument is not read; the properties read the service's current state when the
        /// bindings ask for it.
        /// </summary>
        private void AxisCloudConnectionStateChanged(bool isConnected) =>
            Avalonia.Threading.Dispatcher.UIThread.Post(() =>
            {
                this.RaisePropertyChanged(nameof(IsAxisCloudConnected));
                this.RaisePropertyChanged(nameof(AxisCloudConnectedToolTip));
            });

        private void SettingsParameterChanged(SettingsParameterChangedEventArgs args)
        {
            // Settings parameters other than these three do not change the footer.
            switch (args.Parameter)
            {
                case ESettingsParameters.BackUpOption:
                    this.RaisePropertyChanged(nameof(IsAutoBackupEnabled));
                    this.RaisePropertyChanged(nameof(BackupToolTip));
                    break;
                case ESettingsParameters.AxisCloud:
                    this.RaisePropertyChanged(nameof(IsAxisCloudConnected));
                    this.RaisePropertyChanged(nameof(AxisCloudConnectedToolTip));
                    break;
                case ESettingsParameters.License:
                    this.RaisePropertyChanged(nameof(LicenseData));
                    break;
            }
        }
    }
}
