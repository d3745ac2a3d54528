/*
 * Holds the editable values of the phone-server settings section. They are loaded from the
 * application settings at construction, checked in ValidateAsync and written back in SaveAsync,
 * which validates first and then restarts the server through the service. The four edited values
 * are raised through ReactiveUI so bound controls update. The connection state and status text are
 * read straight from the service and raised again whenever it reports a change. Element is the
 * only way to the settings store and gives null for an absent key, so reads fall back to defaults
 * and writes are skipped.
 */
using System;
using System.Threading.Tasks;
using ReactiveUI;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Services.AxisCloud;

namespace Infrastructure.Models.ViewModel.Integrations
{
    /// <summary>
    /// Section of the device settings screen for the phone application server: whether it is used,
    /// its port, and the login and password the application signs in with. Saving stores them and
    /// restarts the server.
    /// </summary>
    public class AxisCloudSettingsModel : ReactiveObject, ISettingsSection
    {
        #region Private fields
        private readonly IAxisCloudService axisCloudService;
        private readonly INetworkService networkService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly ILoggerService loggerService;
        private readonly ISettingsService settingsService;
        private readonly ITranslationService translationService;
        private readonly IValidationService validationService;

        private bool isUsed;
        private int port;
        private string login;
        private string password;
        #endregion

        #region Constructors
        public AxisCloudSettingsModel(IAxisCloudService axisCloudService, INetworkService networkService, IEventsAggregator eventsAggregator,
            ILoggerService loggerService, ISettingsService settingsService, ITranslationService translationService, IValidationService validationService)
        {
            this.axisCloudService = axisCloudService;
            this.networkService = networkService;
            this.eventsAggregator = eventsAggregator;
            this.loggerService = loggerService;
            this.settingsService = settingsService;
            this.translationService = translationService;
            this.validationService = validationService;

            // Absent keys fall back to false, 0 and empty strings. A stored port of 0 or below is
            // replaced by the service's default, so a fresh store shows 8734 rather than 0.
            isUsed = Element(ESettingKeys.AxisCloudIsUsed)?.ParseTo<bool>() ?? false;
            port = Element(ESettingKeys.AxisCloudPort)?.ParseTo<int>() ?? 0;
            if (port <= 0)
            {
                port = AxisCloudService.DefaultPort;
            }

            login = Element(ESettingKeys.AxisCloudLogin)?.ParseTo<string>() ?? string.Empty;
            password = Element(ESettingKeys.AxisCloudPassword)?.ParseTo<string>() ?? string.Empty;

            // Without this subscription IsConnected and StatusDescription would not be re-raised,
            // since they have no field of their own.
            if (axisCloudService is not null)
            {
                axisCloudService.ConnectionStateChanged += OnConnectionStateChanged;
            }
        }
        #endregion

        #region Public properties
        /// <summary>Whether the server is used.</summary>
        public bool IsUsed { get => isUsed; set => this.RaiseAndSetIfChanged(ref isUsed, value); }

        /// <summary>Port the server listens on.</summary>
        public int Port { get => port; set => this.RaiseAndSetIfChanged(ref port, value); }

        /// <summary>Login the phone application signs in with.</summary>
        public string Login { get => login; set => this.RaiseAndSetIfChanged(ref login, value); }

        /// <summary>Password the phone application signs in with.</summary>
        public string Password { get => password; set => this.RaiseAndSetIfChanged(ref password, value); }

        /// <summary>Whether the server serves now.</summary>
        public bool IsConnected => axisCloudService?.IsConnected ?? false;

        /// <summary>State of the server as text.</summary>
        public string StatusDescription => axisCloudService?.StatusDescription ?? string.Empty;
        #endregion

        #region Public methods
        /// <summary>
        /// An unused server is valid; a used one needs a valid port and a login.
        /// </summary>
        public Task<SettingsSectionDescription> ValidateAsync()
        {
            string error = null;
            // Checks run in order and only the first failure is reported. A used server with a bad
            // port gives the port message even when the login is empty too.
            if (IsUsed && !validationService.IsValidIPPort(Port))
            {
                error = "msgInvalidIPPort";
            }
            else if (IsUsed && string.IsNullOrWhiteSpace(Login))
            {
                error = "msgLoginIsEmpty";
            }

            // The error text joins the localized section title and the localized message as
            // "title: message"; a valid section carries an empty text.
            return Task.FromResult(new SettingsSectionDescription(error is null, GetType(),
                error is null ? string.Empty : $"{translationService.LocalizeInterface("mnuAxisCloudSettings")}: {translationService.LocalizeInterface(error)}"));
        }

        /// <summary>
        /// Stores the section when it is valid and restarts the server as it says.
        /// </summary>
        public async Task<SettingsSectionDescription> SaveAsync()
        {
            // Saving runs the same validation, so an invalid section is returned as is and nothing
            // is stored or restarted.
            SettingsSectionDescription result = await ValidateAsync();
            if (!result.IsValid)
            {
                return result;
            }

            try
            {
                Element(ESettingKeys.AxisCloudIsUsed)?.SetValue<bool>(IsUsed);
                Element(ESettingKeys.AxisCloudPort)?.SetValue<int>(Port);
                // The login is stored trimmed and the password exactly as typed.
                Element(ESettingKeys.AxisCloudLogin)?.SetValue<string>(Login?.Trim());
                Element(ESettingKeys.AxisCloudPassword)?.SetValue<string>(Password);
                // The Devices group is stored before the server restarts, so the new values are in
                // place when it starts.
                settingsService.UpdateSettings(ESettingGroups.Devices);

                axisCloudService?.Start();
                return result;
            }
            catch (Exception ex)
            {
                // A failure while storing or starting is logged and returned as an invalid result
                // with the exception message, so the caller sees it like a validation error.
                loggerService?.RegisterError(this, ex, nameof(SaveAsync));
                return new SettingsSectionDescription(false, GetType(), ex.Message);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A missing settings service, an unloaded settings dictionary and an absent key all give
        /// null.
        /// </summary>
        private ISettingsElement Element(ESettingKeys key) =>
            settingsService?.AppSettings is not null && settingsService.AppSettings.TryGetValue(key, out ISettingsElement element) ? element : null;

        /// <summary>
        /// Only the two derived properties are raised; the edited values are not reloaded, so a
        /// state change never overwrites what the user typed.
        /// </summary>
        private void OnConnectionStateChanged(bool isConnected)
        {
            this.RaisePropertyChanged(nameof(IsConnected));
            this.RaisePropertyChanged(nameof(StatusDescription));
        }
        #endregion
    }
}
