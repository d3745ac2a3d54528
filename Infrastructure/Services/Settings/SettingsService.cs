using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Settings
{
    /// <summary>
    /// The program's settings, read from <see cref="ISettingsRepository"/> when the service is built.
    /// The elements of <see cref="AppSettings"/>, <see cref="FiscalSettings"/> and
    /// <see cref="POSTerminalSettings"/> are saved by group with <see cref="UpdateSettings"/>; the
    /// language, country, licence expiration date and unique sale number counter (group LocalSettings)
    /// are saved as soon as they are set.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        #region Variables

        /// <summary>
        /// Countries the program supports: those the fiscal devices and the currency rules know.
        /// </summary>
        private static readonly ECountries[] supportedCountries =
        {
            ECountries.Bulgaria, ECountries.Romania, ECountries.Ukraine, ECountries.Russia,
            ECountries.Kazakhstan, ECountries.Kyrgyzstan, ECountries.Eu
        };

        /// <summary>
        /// Storage of the settings.
        /// </summary>
        protected readonly ISettingsRepository settingsRepository;

        /// <summary>
        /// Translation service, switched to <see cref="AppLanguage"/>.
        /// </summary>
        protected readonly ITranslationService translationService;

        /// <summary>
        /// Global events.
        /// </summary>
        protected readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Type of the program's application class.
        /// </summary>
        protected readonly Type appType;

        /// <summary>
        /// Command-line flags of the program.
        /// </summary>
        private readonly HashSet<string> appFlags = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Settings behind the properties of this service (group LocalSettings).
        /// </summary>
        private readonly Dictionary<ESettingKeys, SettingsElement> localSettings;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsService"/> class: reads the stored
        /// settings and switches the translation service to the stored language.
        /// </summary>
        /// <param name="settingsRepository">Storage of the settings.</param>
        /// <param name="translationService">Translation service.</param>
        /// <param name="eventsAggregator">Global events.</param>
        /// <param name="appType">Type of the program's application class.</param>
        public SettingsService(ISettingsRepository settingsRepository, ITranslationService translationService, IEventsAggregator eventsAggregator, Type appType)
        {
            this.settingsRepository = settingsRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.appType = appType;

            AppSettings = CreateGroup(ESettingGroups.COMPANY,
                ESettingKeys.COMPANY_NAME, ESettingKeys.COMPANY_PRINCIPAL, ESettingKeys.COMPANY_CITY, ESettingKeys.COMPANY_ADDRESS,
                ESettingKeys.COMPANY_PHONE, ESettingKeys.COMPANY_EMAIL, ESettingKeys.COMPANY_TAXNUMBER, ESettingKeys.COMPANY_VATNUMBER,
                ESettingKeys.COMPANY_BANK_NAME, ESettingKeys.COMPANY_BANK_BIC, ESettingKeys.COMPANY_IBAN,
                ESettingKeys.Company_Name, ESettingKeys.Company_StoreName, ESettingKeys.Company_City, ESettingKeys.Company_Address,
                ESettingKeys.Company_ResponsiblePerson, ESettingKeys.Company_Phone, ESettingKeys.Company_RegistrationNumber,
                ESettingKeys.Company_VATNumber, ESettingKeys.Company_Bank, ESettingKeys.Company_BankBIC, ESettingKeys.Company_IBAN,
                ESettingKeys.StoreTaxNumber,
                ESettingKeys.DocsCompanyName, ESettingKeys.DocsCompanyDirector, ESettingKeys.DocsCompanyCity, ESettingKeys.DocsCompanyAddress,
                ESettingKeys.DocsCompanyPhone, ESettingKeys.DocsCompanyEmail, ESettingKeys.DocsCompanyTaxNumber, ESettingKeys.DocsCompanyVATNumber,
                ESettingKeys.DocsCompanyBank, ESettingKeys.DocsCompanyBIC, ESettingKeys.DocsCompanyIBANAccount);
            AddToGroup(AppSettings, ESettingGroups.AdditionalSettings,
                ESettingKeys.OnlineShopNumber, ESettingKeys.OnlineShopType, ESettingKeys.OnlineShopDomainName, ESettingKeys.OnlineType,
                ESettingKeys.OnlineDomain, ESettingKeys.NAPInternetCafeName, ESettingKeys.NAPOnlineShopNumber, ESettingKeys.NAPOnlineShopType,
                ESettingKeys.UniqueSaleNumber, ESettingKeys.UpdateOption);
            AddToGroup(AppSettings, ESettingGroups.LocalSettings, ESettingKeys.SerialNumber);
            AddToGroup(AppSettings, ESettingGroups.Devices, ESettingKeys.AxisCloudIsUsed, ESettingKeys.AxisCloudPort, ESettingKeys.AxisCloudLogin, ESettingKeys.AxisCloudPassword);
            AddToGroup(AppSettings, ESettingGroups.Devices, ESettingKeys.ScannerSerialPort, ESettingKeys.ScalesModel, ESettingKeys.ScalesSerialPort,
                ESettingKeys.ScalesBaudRate, ESettingKeys.ScalesIPAddress, ESettingKeys.ScalesIPPort);

            FiscalSettings = CreateGroup(ESettingGroups.FiscalSettings,
                ESettingKeys.OperatorCode, ESettingKeys.FISCAL_DEVICE_OPERATOR_CODE, ESettingKeys.Manufacturer, ESettingKeys.ModelType,
                ESettingKeys.ModelName, ESettingKeys.Protocol, ESettingKeys.SerialPort, ESettingKeys.BaudRate, ESettingKeys.IPAddress,
                ESettingKeys.IPPort, ESettingKeys.Login, ESettingKeys.Password);

            POSTerminalSettings = CreateGroup(ESettingGroups.Devices,
                ESettingKeys.POSTerminalIsUsed, ESettingKeys.POSTerminalManufacturer, ESettingKeys.POSTerminalModel,
                ESettingKeys.POSTerminalModelString, ESettingKeys.POSTerminalProtocol, ESettingKeys.POSTerminalSerialPort,
                ESettingKeys.POSTerminalBaudRate, ESettingKeys.POSTerminalIPAddress, ESettingKeys.POSTerminalIPPort);

            localSettings = new Dictionary<ESettingKeys, SettingsElement>
            {
                { ESettingKeys.AppLanguage, new SettingsElement(ESettingGroups.LocalSettings, ESettingKeys.AppLanguage, ELanguages.Bulgarian.Name) },
                { ESettingKeys.Country, new SettingsElement(ESettingGroups.LocalSettings, ESettingKeys.Country, ECountries.Bulgaria.Name) },
                { ESettingKeys.ExpirationDate, new SettingsElement(ESettingGroups.LocalSettings, ESettingKeys.ExpirationDate) },
                { ESettingKeys.UniqueSaleNumber, new SettingsElement(ESettingGroups.LocalSettings, ESettingKeys.UniqueSaleNumber, "0") }
            };

            Load();
            translationService?.ChangeLanguage(AppLanguage);
        }

        #endregion

        #region Events

        /// <inheritdoc/>
        public event Action LicenseDataChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Company, document, online-shop and application settings.
        /// </summary>
        public Dictionary<ESettingKeys, ISettingsElement> AppSettings { get; }

        /// <summary>
        /// Fiscal device settings (group FiscalSettings).
        /// </summary>
        public Dictionary<ESettingKeys, ISettingsElement> FiscalSettings { get; }

        /// <summary>
        /// Card terminal settings (group Devices).
        /// </summary>
        public Dictionary<ESettingKeys, ISettingsElement> POSTerminalSettings { get; }

        /// <summary>
        /// Language of the program (Bulgarian until one is chosen). Setting it saves it, switches the
        /// translation service and updates the services that depend on the language.
        /// </summary>
        public ELanguages AppLanguage
        {
            get => ELanguages.TryFromName(localSettings[ESettingKeys.AppLanguage].Value, out ELanguages language) ? language : ELanguages.Bulgarian;
            set
            {
                if (value is null)
                {
                    return;
                }

                SaveLocal(ESettingKeys.AppLanguage, value.Name);
                translationService?.ChangeLanguage(value);
                UpdateDependentServices(value);
            }
        }

        /// <summary>
        /// Country the program works in (Bulgaria until one is chosen); saved when set.
        /// </summary>
        public ECountries Country
        {
            get => ECountries.TryFromName(localSettings[ESettingKeys.Country].Value, out ECountries country) ? country : ECountries.Bulgaria;
            set
            {
                if (value is not null)
                {
                    SaveLocal(ESettingKeys.Country, value.Name);
                }
            }
        }

        /// <inheritdoc/>
        public IEnumerable<ECountries> SupportedCountries => supportedCountries;

        /// <summary>
        /// The state languages of the supported countries and English.
        /// </summary>
        public IEnumerable<ELanguages> SupportedLanguages =>
            supportedCountries.SelectMany(c => c.StateLanguages).Append(ELanguages.English).Distinct();

        /// <summary>
        /// Document numbers have ten digits.
        /// </summary>
        public string AcctFormat => "0000000000";

        /// <inheritdoc/>
        public string DateFormat => "dd.MM.yyyy";

        /// <inheritdoc/>
        public string PriceFormat => "0.00";

        /// <inheritdoc/>
        public string QtyFormat => "0.000";

        /// <summary>
        /// Counter of the unique sale numbers; saved when set.
        /// </summary>
        public ulong UniqueSaleNumber
        {
            get => localSettings[ESettingKeys.UniqueSaleNumber].ParseTo<ulong>();
            set => SaveLocal(ESettingKeys.UniqueSaleNumber, value.ToString());
        }

        /// <summary>
        /// Last day of the licence (<see cref="DateTime.MinValue"/> while there is none). Setting it
        /// saves it and raises <see cref="LicenseDataChanged"/>.
        /// </summary>
        public DateTime ExpirationDate
        {
            get => localSettings[ESettingKeys.ExpirationDate].ParseTo<DateTime>();
            set
            {
                var element = new SettingsElement(ESettingGroups.LocalSettings, ESettingKeys.ExpirationDate);
                element.SetValue<DateTime>(value);
                SaveLocal(ESettingKeys.ExpirationDate, element.Value);
                LicenseDataChanged?.Invoke();
            }
        }

        /// <summary>
        /// Whether the licence lasts until today or later.
        /// </summary>
        public bool IsActiveLicense => ExpirationDate.Date >= DateTime.Today;

        #endregion

        #region Public methods

        /// <summary>
        /// Saves every element of the group.
        /// </summary>
        public void UpdateSettings(ESettingGroups group)
        {
            List<SettingsElement> elements = AppSettings.Values.Concat(FiscalSettings.Values).Concat(POSTerminalSettings.Values)
                .Cast<SettingsElement>().Concat(localSettings.Values).Where(e => e.Group == group).ToList();
            Run(async () =>
            {
                foreach (SettingsElement element in elements)
                {
                    await settingsRepository.SaveSettingAsync(element.Group, element.Key, element.Value ?? string.Empty);
                }
            });
        }

        /// <summary>
        /// Reads the stored settings again, as at the start (a setting the storage doesn't hold is
        /// emptied; the translation service takes the language read), and raises
        /// <see cref="LicenseDataChanged"/> for the licence date read.
        /// </summary>
        public void ReloadSettings()
        {
            foreach (SettingsElement element in AppSettings.Values.Concat(FiscalSettings.Values).Concat(POSTerminalSettings.Values)
                .Cast<SettingsElement>().Concat(localSettings.Values))
            {
                element.Value = string.Empty;
            }

            Load();
            translationService?.ChangeLanguage(AppLanguage);
            LicenseDataChanged?.Invoke();
        }

        /// <summary>
        /// Remembers a command-line flag of the program.
        /// </summary>
        public void AddAppFlag(string flag)
        {
            if (!string.IsNullOrWhiteSpace(flag))
            {
                appFlags.Add(flag.Trim());
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Updates the services that depend on the language after it changed; nothing here.
        /// </summary>
        /// <param name="language">The new language.</param>
        protected virtual void UpdateDependentServices(ELanguages language)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the stored values into the elements of their group and key.
        /// </summary>
        private void Load()
        {
            if (settingsRepository is null)
            {
                return;
            }

            IList<IBaseSetting> stored = null;
            Run(async () => stored = await settingsRepository.GetSettingsAsync());
            Dictionary<(ESettingGroups, ESettingKeys), SettingsElement> elements = AppSettings.Values.Concat(FiscalSettings.Values)
                .Concat(POSTerminalSettings.Values).Cast<SettingsElement>().Concat(localSettings.Values)
                .ToDictionary(e => (e.Group, e.Key));
            foreach (IBaseSetting setting in stored ?? new List<IBaseSetting>())
            {
                if (elements.TryGetValue((setting.Group, setting.Key), out SettingsElement element))
                {
                    element.Value = setting.Value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Sets and saves a setting of group LocalSettings.
        /// </summary>
        private void SaveLocal(ESettingKeys key, string value)
        {
            localSettings[key].Value = value;
            if (settingsRepository is not null)
            {
                Run(() => settingsRepository.SaveSettingAsync(ESettingGroups.LocalSettings, key, value));
            }
        }

        /// <summary>
        /// Runs a storage call to its end on a worker thread, so a caller on the UI thread doesn't
        /// wait on its own context.
        /// </summary>
        private static void Run(Func<Task> action) => Task.Run(action).GetAwaiter().GetResult();

        /// <summary>
        /// A dictionary of empty elements of the group.
        /// </summary>
        private static Dictionary<ESettingKeys, ISettingsElement> CreateGroup(ESettingGroups group, params ESettingKeys[] keys)
        {
            var settings = new Dictionary<ESettingKeys, ISettingsElement>();
            AddToGroup(settings, group, keys);
            return settings;
        }

        /// <summary>
        /// Adds empty elements of the group.
        /// </summary>
        private static void AddToGroup(Dictionary<ESettingKeys, ISettingsElement> settings, ESettingGroups group, params ESettingKeys[] keys)
        {
            foreach (ESettingKeys key in keys)
            {
                settings.Add(key, new SettingsElement(group, key));
            }
        }

        #endregion
    }
}
