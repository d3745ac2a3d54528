/*
 * A settings view model that loads the unique sale number, operator code, language and backup
 * option from the settings service. It exposes them as bindable properties and, on save, validates
 * them and writes them back to three setting groups. It also writes a zipped copy of the SQLite
 * database to a user-chosen file and copies the log file out. Save, backup and log export each
 * switch their command off through a BehaviorSubject while they run and back on afterwards. Status
 * messages go to both PropertyChanged and StatusChanged subscribers.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Platform;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.Services.GlobalEvents.EventsArgs;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.ZipArchive;
using Infrastructure.Helpers;
using Infrastructure.Helpers.Interfaces;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.DialogBox;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Interfaces;
using ReactiveUI;

namespace AxisInfrastructure.ViewModels.Settings
{
    public abstract partial class AbstractAdditionalSettingsViewModel : ViewModelBase, IStatus
    {
        private readonly IPaymentService paymentService;
        private readonly IReceiptProvider receiptProvider;
        private readonly IZipService zipService;
        private readonly IConfigurationService configurationService;
        private readonly IOperations operationsRepository;
        private readonly IDialogBoxService dialogBoxService;
        /// <summary>
        /// Archive filter for the backup save dialog; textFilter below is used by the log export
        /// dialog.
        /// </summary>
        private readonly IList<IFileFilter> zipFilter;
        private readonly IList<IFileFilter> textFilter;
        /// <summary>
        /// Filled once in the constructor with one entry per EOnlineShopTypes value and never
        /// changed afterwards.
        /// </summary>
        private List<IKeyValue> onlineShopTypes;
        private string status;
        private string usn;
        private string operatorCode;
        /// <summary>
        /// Holds only languages that both the settings service and the translation service know, so
        /// the picker cannot offer an untranslated language.
        /// </summary>
        private List<IKeyValue> languages;
        private IKeyValue selectedLanguage;
        /// <summary>
        /// Built lazily by the BackupOptions getter, and selectedBackupOption is resolved lazily
        /// against it.
        /// </summary>
        private List<IKeyValue> backupOptions;
        private IKeyValue selectedBackupOption;

        /// <summary>
        /// Sets up, in order: the services, dialog filters, company, language list, shop types, USN
        /// and operator code, then the commands and the operator-code validation rule. The commands
        /// need the BehaviorSubject properties, which already exist because their initializers run
        /// before the constructor body.
        /// </summary>
        public AbstractAdditionalSettingsViewModel(
            ISettingsService settingsService,
            ILoggerService loggerService,
            IValidationService validationService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IPaymentService paymentService,
            IReceiptProvider receiptProvider,
            IZipService zipService,
            IConfigurationService configurationService,
            IOperations operationsRepository,
            IDialogBoxService dialogBoxService)
            : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.paymentService = paymentService;
            this.receiptProvider = receiptProvider;
            this.zipService = zipService;
            this.configurationService = configurationService;
            this.operationsRepository = operationsRepository;
            this.dialogBoxService = dialogBoxService;
            zipFilter = Infrastructure.Services.DialogBox.FileFilterModel.GetArchiveFileFilters();
            textFilter = Infrastructure.Services.DialogBox.FileFilterModel.GetTXTFileFilters();
            status = string.Empty;
            operatorCode = string.Empty;
            Company = NomenclatureHelper.CreateOurCompanyInstance(configurationService.DomainType, settingsService);
            languages = new List<IKeyValue>();
            // A language from settings is listed only when the translation service has a display
            // name under its CombineCode; any other language is skipped. The entry matching the
            // current AppLanguage is preselected, and selectedLanguage stays null if that language
            // was skipped.
            foreach (ELanguages language in settingsService.SupportedLanguages)
            {
                KeyValueModel langmodel = new KeyValueModel
                {
                    Value = language,
                };
                if (translationService.SupportedLanguages.ContainsKey(language.CombineCode))
                {
                    langmodel.Key = translationService.SupportedLanguages[language.CombineCode];
                    languages.Add(langmodel);
                    if (settingsService.AppLanguage == language)
                    {
                        selectedLanguage = langmodel;
                    }
                }
            }

            // Adds one KeyValueModel per enum value, in the order Enum.GetValues returns them.
            onlineShopTypes = new List<IKeyValue>();
            ((EOnlineShopTypes[])Enum.GetValues(typeof(EOnlineShopTypes))).Cast<EOnlineShopTypes>().ToList().ForEach(x =>
            {
                onlineShopTypes.Add(new KeyValueModel(x));
            });
            // The stored value goes through ParseTo<int> and back to text, so the field shows the
            // integer form of the stored number.
            usn = settingsService.AppSettings[ESettingKeys.UniqueSaleNumber].ParseTo<int>().ToString();
            // Goes through the OperatorCode setter, so the change notification and the validation
            // rule registered below both see the initial value.
            UpdateOperatorCode();
            // Each command's can-execute stream is a BehaviorSubject that starts at true, so all
            // commands are enabled until a method pushes false.
            SaveCommand = ReactiveCommand.Create(SaveSettings, IsSaveCommandAvailable);
            RestoreDatabaseCommand = ReactiveCommand.Create<Task<bool>>(RestoreDatabase, IsRestoreDatabaseCommandAvailable);
            CreateDatabaseBackupCommand = ReactiveCommand.Create<Task<bool>>(CreateDatabaseBackupAsync, IsCreateDatabaseBackupCommandAvailable);
            ExportLogFileCommand = ReactiveCommand.Create(ExportLogFile, IsExportLogFileCommandAvailable);
            // Flags OperatorCode when it is empty or parses to an int below 1, e.g. "0" or "-3". A
            // non-numeric entry such as "abc" fails TryParse, so this rule does not flag it;
            // ValidateData rejects it on save.
            this.RegisterValidationData<AbstractAdditionalSettingsViewModel, string>(this, nameof(OperatorCode), () => string.IsNullOrEmpty(OperatorCode) || (int.TryParse(OperatorCode, out int operatorCodeInt) && operatorCodeInt < 1), "msgInvalidOperatorCode");
        }

        /// <summary>
        /// Our company
        /// </summary>
        public IAxisCompany Company { get; set; }

        /// <summary>
        /// Online shop types
        /// </summary>
        public IReadOnlyList<IKeyValue> OnlineShopTypes
        {
            get
            {
                return onlineShopTypes;
            }
        }

        /// <summary>
        /// Unique sale number
        /// </summary>
        public string USN
        {
            get
            {
                return usn;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref usn, value);
            }
        }

        /// <summary>
        /// Operator code
        /// </summary>
        public string OperatorCode
        {
            get
            {
                return operatorCode;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref operatorCode, value);
            }
        }

        /// <summary>
        /// Languages
        /// </summary>
        public IReadOnlyList<IKeyValue> Languages
        {
            get
            {
                return languages;
            }
        }

        /// <summary>
        /// Selected language
        /// </summary>
        public IKeyValue SelectedLanguage
        {
            get
            {
                // Falls back to searching Languages for the current AppLanguage and caches the
                // match. First throws InvalidOperationException if no entry matches.
                return selectedLanguage ?? (selectedLanguage = Languages.First(l => l.Value is ELanguages language && language == settingsService.AppLanguage));
            }

            set
            {
                this.RaiseAndSetIfChanged(ref selectedLanguage, value);
            }
        }

        /// <summary>
        /// Command for save settings
        /// </summary>
        public IReactiveCommand SaveCommand { get; }

        /// <summary>
        /// Backup options
        /// </summary>
        public IReadOnlyList<IKeyValue> BackupOptions
        {
            get
            {
                if (backupOptions == null)
                {
                    // Created on first read and reused afterwards. The enum values are cast to int
                    // when matched against and written to the UpdateOption setting.
                    backupOptions = new List<IKeyValue>
                    {
                        new KeyValueModel
                        {
                            Key = "strNotActive",
                            Value = EBackUpOptions.NotActive
                        },
                        new KeyValueModel
                        {
                            Key = "strEveryStart",
                            Value = EBackUpOptions.EveryStart
                        }
                    };
                }

                return backupOptions;
            }
        }

        /// <summary>
        /// Selected backup option
        /// </summary>
        public IKeyValue SelectedBackupOption
        {
            get
            {
                if (selectedBackupOption == null)
                {
                    // Picks the option whose enum value, cast to int, equals the stored
                    // UpdateOption. When no option matches, the field stays null and the search
                    // runs again on every read.
                    selectedBackupOption = BackupOptions.FirstOrDefault(i => i.Value != null && (int)i.Value == settingsService.AppSettings[ESettingKeys.UpdateOption].ParseTo<int>());
                    if (selectedBackupOption != null)
                    {
                        // Raised from inside the getter so that bindings which read the null state
                        // before the lazy lookup pick up the resolved option.
                        this.RaisePropertyChanged(nameof(SelectedBackupOption));
                    }
                }

                return selectedBackupOption;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref selectedBackupOption, value);
            }
        }

        /// <summary>
        /// Restore database command
        /// </summary>
        public IReactiveCommand RestoreDatabaseCommand { get; }

        /// <summary>
        /// Command for create database backup
        /// </summary>
        public IReactiveCommand CreateDatabaseBackupCommand { get; }

        /// <summary>
        /// Command for export log file
        /// </summary>
        public IReactiveCommand ExportLogFileCommand { get; }

        public string Status
        {
            get
            {
                return status;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref status, value);
                // StatusChanged fires on every assignment, even when the text is unchanged;
                // RaiseAndSetIfChanged suppresses only PropertyChanged in that case.
                StatusChanged?.Invoke(value);
            }
        }

        public event Action<string> StatusChanged;

        /// <summary>
        /// These subjects start at true and are the only gate on their commands; each action pushes
        /// false on entry and true when it finishes.
        /// </summary>
        public BehaviorSubject<bool> IsSaveCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        public BehaviorSubject<bool> IsRestoreDatabaseCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        public BehaviorSubject<bool> IsCreateDatabaseBackupCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        public BehaviorSubject<bool> IsExportLogFileCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>
        /// Round-trips the fiscal value through int, so the four-digit padding added on save is
        /// dropped, e.g. a stored "0007" shows as "7".
        /// </summary>
        public void UpdateOperatorCode()
        {
            OperatorCode = settingsService.FiscalSettings[ESettingKeys.OperatorCode].ParseTo<int>().ToString();
        }

        /// <summary>
        /// Runs as async void from the command. Every exception inside the try is logged and turned
        /// into an error dialog. The finally block always clears the busy state and re-enables the
        /// command.
        /// </summary>
        private async void SaveSettings()
        {
            bool isSuccess = false;
            string invalidDataDescription = string.Empty;
            EInvalidSettingsField invalidSettingsField = EInvalidSettingsField.Unidentified;
            try
            {
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
                IsSaveCommandAvailable.OnNext(false);
                // On a validation failure nothing is written and isSuccess stays false. The
                // finally block then shows the validation message and reports the offending field
                // through InvalidSettingsEventArgs.
                if (ValidateData(out invalidDataDescription, out invalidSettingsField))
                {
                    // The type pattern also covers the null cases. A shop type that does not hold
                    // an EOnlineShopTypes leaves the stored OnlineShopType unchanged.
                    if (Company.ShopType != null && Company.ShopType.Value != null && Company.ShopType.Value is EOnlineShopTypes newOnlineType)
                    {
                        settingsService.AppSettings[ESettingKeys.OnlineShopType].Value = ((int)newOnlineType).ToString();
                    }

                    // The shop number and domain name are copied from Company without any checks.
                    settingsService.AppSettings[ESettingKeys.OnlineShopNumber].Value = Company.OnlineShopNumber;
                    settingsService.AppSettings[ESettingKeys.OnlineShopDomainName].Value = Company.OnlineShopDomainName;

                    // Cannot fail for validated input: ValidateData has already required a
                    // positive int.
                    ulong newUniqueSaleNumber = ulong.Parse(USN);
                    settingsService.AppSettings[ESettingKeys.UniqueSaleNumber].Value = newUniqueSaleNumber.ToString();
                    // A larger USN replaces the live counter directly; e.g. entering 500 while the
                    // counter is 420 sets it to 500. Otherwise the counter comes from
                    // UniqueSaleNumberHelper, based on the stored value and the fiscal printer
                    // serial number.
                    if (newUniqueSaleNumber > settingsService.UniqueSaleNumber)
                    {
                        settingsService.UniqueSaleNumber = newUniqueSaleNumber;
                    }
                    else
                    {
                        settingsService.UniqueSaleNumber = (ulong)await UniqueSaleNumberHelper.GetActualUSN(operationsRepository, settingsService.AppSettings[ESettingKeys.UniqueSaleNumber].ParseTo<long>(), paymentService.FiscalPrinterSerialNumber);
                    }

                    // "D4" pads to at least four digits: 7 becomes "0007", while 12345 stays
                    // "12345". The printer then receives the value read back from settings, not
                    // the raw field text.
                    settingsService.FiscalSettings[ESettingKeys.OperatorCode].Value = int.Parse(OperatorCode).ToString("D4");
                    paymentService.SetOperatorCode(settingsService.FiscalSettings[ESettingKeys.OperatorCode].ParseTo<string>());

                    // The language change event is raised only when the selected language differs
                    // from the current one.
                    if (SelectedLanguage.Value != null && SelectedLanguage.Value is ELanguages newLanguage && settingsService.AppLanguage != newLanguage)
                    {
                        settingsService.AppLanguage = newLanguage;
                        this.eventsAggregator.InvokeCallBacks(new SettingsParameterChangedEventArgs(ESettingsParameters.AppLanguage));
                    }

                    // Stores the option as its int value, and raises BackUpOption here as well as
                    // in the finally block, so a successful save with an option notifies listeners
                    // twice.
                    if (SelectedBackupOption != null && SelectedBackupOption.Value != null)
                    {
                        settingsService.AppSettings[ESettingKeys.UpdateOption].Value = ((int)SelectedBackupOption.Value).ToString();
                        this.eventsAggregator.InvokeCallBacks(new SettingsParameterChangedEventArgs(ESettingsParameters.BackUpOption));
                    }

                    // Persists the groups in this order. An exception here skips isSuccess and
                    // shows the generic save error, although the in-memory values above have
                    // already changed.
                    settingsService.UpdateSettings(ESettingGroups.AdditionalSettings);
                    settingsService.UpdateSettings(ESettingGroups.LocalSettings);
                    settingsService.UpdateSettings(ESettingGroups.FiscalSettings);
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // After a failure past validation, invalidSettingsField is still Unidentified, so
                // the error event names no specific field.
                loggerService.RegisterError(this, ex, nameof(AbstractAdditionalSettingsViewModel));
                invalidDataDescription = translationService.LocalizeInterface("msgErrorDuringSavingSettings");
            }
            finally
            {
                // Raised after every save attempt, including failed or invalid ones.
                this.eventsAggregator.InvokeCallBacks(new SettingsParameterChangedEventArgs(ESettingsParameters.BackUpOption));
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
                if (isSuccess)
                {
                    await dialogBoxService.ShowOkDialogAsync(translationService.LocalizeInterface("msgSettingsSuccessfullySaved"), translationService.LocalizeInterface("strSuccess"), EDialogBoxIcons.Information);
                }
                else
                {
                    await dialogBoxService.ShowOkDialogAsync(invalidDataDescription, translationService.LocalizeInterface("strError"), EDialogBoxIcons.Error);
                    this.eventsAggregator.InvokeCallBacks(new InvalidSettingsEventArgs<EInvalidSettingsField>(invalidSettingsField));
                }

                // Runs only after the result dialog has been awaited, so a second save cannot
                // start while the dialog is open.
                IsSaveCommandAvailable.OnNext(true);
            }
        }

        /// <summary>
        /// Checks the fields in order and reports only the first failure. The USN must fit in an
        /// int, so a value above int.MaxValue is rejected even though it is saved as ulong; "0" and
        /// "-5" are rejected too.
        /// </summary>
        private bool ValidateData(out string invalidDataDescription, out EInvalidSettingsField invalidSettingsField)
        {
            if (string.IsNullOrEmpty(USN) || !int.TryParse(USN, out int newUSN) || newUSN <= 0)
            {
                invalidDataDescription = translationService.LocalizeInterface("msgUniqueSaleNumberMissed");
                invalidSettingsField = EInvalidSettingsField.USN;
                return false;
            }

            if (string.IsNullOrEmpty(OperatorCode) || !int.TryParse(OperatorCode, out int newOperatorCode) || newOperatorCode <= 0)
            {
                invalidDataDescription = translationService.LocalizeInterface("msgOperatorCodeMissed");
                invalidSettingsField = EInvalidSettingsField.OperatorCode;
                return false;
            }

            // Reading SelectedLanguage may trigger its lazy lookup before this null check runs.
            if (SelectedLanguage?.Value == null)
            {
                invalidDataDescription = translationService.LocalizeInterface("msgLanguageMissed");
                invalidSettingsField = EInvalidSettingsField.Language;
                return false;
            }

            invalidDataDescription = string.Empty;
            invalidSettingsField = EInvalidSettingsField.Unidentified;
            return true;
        }

        /// <summary>
        /// Copies the live database into target.db in the app folder with SQLite's online backup,
        /// asks for an archive path, and zips target.db into it. The temporary files are deleted
        /// only after a successful zip, and every path returns the command to enabled.
        /// </summary>
        private async Task<bool> CreateDatabaseBackupAsync()
        {
            IsCreateDatabaseBackupCommandAvailable.OnNext(false);

            // Uses a fixed file name, so an existing target.db from an earlier run is reused as
            // the backup destination.
            string targetFile = Path.Combine(configurationService.AppLocation, "target.db");
            string targetShmFile = targetFile + "-shm";
            string targetWalFile = targetFile + "-wal";

            string shmFile = configurationService.DatabasePath + "-shm";
            string walFile = configurationService.DatabasePath + "-wal";

            // On Linux only, builds and disposes a connection to the database without opening it;
            // any exception from this is ignored.
            if (OperatingSystem.IsLinux())
            {
                try
                {
                    await using SQLiteConnection dbTmpWalSourceConnection = new SQLiteConnection($"Data Source=\"{configurationService.DatabasePath}\"");
                }
                catch (Exception)
                {
                }
            }

            try
            {
                await using SQLiteConnection dbSourceConnection = new SQLiteConnection($"Data Source=\"{configurationService.DatabasePath}\"");
                dbSourceConnection.Open();

                // CreateFile makes an empty database file only when none exists; otherwise the
                // backup overwrites the existing file's main database.
                if (!File.Exists(targetFile))
                {
                    SQLiteConnection.CreateFile(targetFile);
                }

                using (SQLiteConnection connect = new SQLiteConnection("Data Source=\"" + targetFile + "\""))
                {
                    connect.Open();
                    // Copies the whole source "main" database into the target's "main" in one
                    // step: -1 pages means all pages, with no progress callback and no retry
                    // delay.
                    dbSourceConnection.BackupDatabase(connect, "main", "main", -1, null, 0);

                    // When the -shm or -wal side file exists, a connection on that file's path is
                    // opened and the same full backup from the source connection runs again.
                    if (File.Exists(shmFile))
                    {
                        using SQLiteConnection dbShmSourceConnection = new SQLiteConnection($"Data Source=\"{shmFile}\"");
                        dbShmSourceConnection.Open();
                        dbSourceConnection.BackupDatabase(connect, "main", "main", -1, null, 0);
                    }

                    if (File.Exists(walFile))
                    {
                        using SQLiteConnection dbWalSourceConnection = new SQLiteConnection($"Data Source=\"{walFile}\"");
                        dbWalSourceConnection.Open();
                        dbSourceConnection.BackupDatabase(connect, "main", "main", -1, null, 0);
                    }

                    connect.Close();
                }

                dbSourceConnection.Close();

                // Runs only after the copy is complete. Cancelling returns false and leaves
                // target.db and its side files in the app folder.
                string saveFile = await dialogBoxService.ShowSaveFileDialogAsync(zipFilter);
                if (saveFile == null)
                {
                    IsCreateDatabaseBackupCommandAvailable.OnNext(true);
                    return false;
                }

                // Stores the copy inside the archive under the entry name target.db, whatever the
                // archive file is called.
                if (zipService.CompressFileToZip(targetFile, saveFile, "target.db"))
                {
                    Status = translationService.LocalizeInterface("msgArchiveDataIsSuccess");
                    if (File.Exists(targetFile))
                    {
                        File.Delete(targetFile);
                    }

                    if (File.Exists(targetShmFile))
                    {
                        File.Delete(targetShmFile);
                    }

                    if (File.Exists(targetWalFile))
                    {
                        File.Delete(targetWalFile);
                    }

                    IsCreateDatabaseBackupCommandAvailable.OnNext(true);
                    return true;
                }

                // A false result from the zip service keeps the temporary files and falls through
                // to the shared re-enable and return false.
                Status = translationService.LocalizeInterface("msgErrorDuringSaving");
            }
            catch (Exception ex)
            {
                Status = translationService.LocalizeInterface("msgErrorDuringSaving");
                // Overwrites the localized message straight away, so StatusChanged fires twice and
                // the final status is the exception text.
                Status = ex.Message;
            }

            IsCreateDatabaseBackupCommandAvailable.OnNext(true);
            return false;
        }

        /// <summary>
        /// Runs as async void. Exceptions are logged and shown in Status, and the finally block
        /// always re-enables the command.
        /// </summary>
        private async void ExportLogFile()
        {
            IsExportLogFileCommandAvailable.OnNext(false);
            try
            {
                string specifiedFile = await dialogBoxService.ShowSaveFileDialogAsync(textFilter);
                // A cancelled or empty path ends silently, with no status update.
                if (!string.IsNullOrEmpty(specifiedFile))
                {
                    if (File.Exists(configurationService.LogFilePath))
                    {
                        // Overwrites any existing file at the chosen path.
                        File.Copy(configurationService.LogFilePath, specifiedFile, true);
                    }
                    else
                    {
                        // With no log file present, an empty file is created and success is still
                        // reported.
                        File.Create(specifiedFile).Dispose();
                    }

                    Status = translationService.LocalizeInterface("msgExportDataIsSuccess");
                }
            }
            catch (Exception ex)
            {
                loggerService.RegisterError(this, ex, nameof(AbstractAdditionalSettingsViewModel));
                Status = ex.Message;
            }
            finally
            {
                IsExportLogFileCommandAvailable.OnNext(true);
            }
        }
    }
}
