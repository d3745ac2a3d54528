/*
 * Runs the start sequence as a chain of steps. Each step is a delegate passed to Step, which logs
 * any exception under the step's name and lets the next step run. StartAsync awaits the steps one
 * at a time in a fixed order, so each one sees the settings as the earlier steps left them.
 * IsFirstStart is fixed in the constructor, and all steps read and write shared state through
 * settingsService.
 */
using System;
using System.Threading.Tasks;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.Backup;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Protective;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.StartUp;
using BuildingBlocks.Services.Translation;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Interfaces;

namespace AxisInfrastructure.Services.StartUp
{
    /// <summary>
    /// The program's start, step by step: on the first start the choice of country and language;
    /// the interface language and the online search; the fiscal device's operator code and the
    /// unique sale number it last used; the licence state from the activation server; the AxisCloud
    /// link; a backup of the database when the settings ask for one at every start. A step that
    /// fails is logged and the next one runs.
    /// </summary>
    public class StartUpService : IStartUpService
    {
        private readonly IConfigurationService configuration;
        private readonly ISettingsService settingsService;
        private readonly IScanService scanService;
        private readonly IScalesService<EScalesModels> scalesService;
        private readonly IPaymentService paymentService;
        private readonly IReceiptProvider receiptProvider;
        private readonly IPaymentTypesProvider paymentTypesProvider;
        private readonly IAxisCloudService axisCloudService;
        private readonly ITranslationService translationService;
        private readonly ILoggerService loggerService;
        private readonly ISearchService searchService;
        private readonly IOperations operations;
        private readonly IActivationService activationService;
        private readonly INetworkService networkService;
        private readonly IBackupService backupService;
        private readonly IProtectiveService protectiveService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IDialogBoxService dialogBoxService;
        private readonly IModelsService modelsService;

        public StartUpService(IConfigurationService configuration, ISettingsService settingsService, IScanService scanService,
            IScalesService<EScalesModels> scalesService, IPaymentService paymentService, IReceiptProvider receiptProvider,
            IPaymentTypesProvider paymentTypesProvider, IAxisCloudService axisCloudService, ITranslationService translationService,
            ILoggerService loggerService, ISearchService searchService, IOperations operations, IStoreRepository storeRepository,
            IItemRepository itemRepository, IItemsGroupRepository itemsGroupRepository, IVATsRepository vATsRepository,
            IPartnerRepository partnerRepository, IPartnersGroupRepository partnersGroupRepository, IPaymentTypesRepository paymentTypesRepository,
            IActivationService activationService, INetworkService networkService, IBackupService backupService, IProtectiveService protectiveService,
            IEventsAggregator eventsAggregator, IDialogBoxService dialogBoxService, IModelsService modelsService)
        {
            this.configuration = configuration;
            this.settingsService = settingsService;
            this.scanService = scanService;
            this.scalesService = scalesService;
            this.paymentService = paymentService;
            this.receiptProvider = receiptProvider;
            this.paymentTypesProvider = paymentTypesProvider;
            this.axisCloudService = axisCloudService;
            this.translationService = translationService;
            this.loggerService = loggerService;
            this.searchService = searchService;
            this.operations = operations;
            this.activationService = activationService;
            this.networkService = networkService;
            this.backupService = backupService;
            this.protectiveService = protectiveService;
            this.eventsAggregator = eventsAggregator;
            this.dialogBoxService = dialogBoxService;
            this.modelsService = modelsService;
            // This is computed once, when the service is built and before StartAsync runs. The
            // property has no setter, so it keeps this value even if a database exists later.
            IsFirstStart = !configuration.IsDatabaseExist;
        }

        /// <inheritdoc/>
        public bool IsFirstStart { get; }

        /// <inheritdoc/>
        public async Task StartAsync(Func<Task> chooseCountryAndLanguage = null)
        {
            // The callback runs only on a first start and only when the caller passes one.
            // Otherwise the language already held in the settings is used by the next step.
            if (IsFirstStart && chooseCountryAndLanguage is not null)
            {
                await Step(chooseCountryAndLanguage, "CountryAndLanguage");
            }

            // This runs after the choice step, so whatever language the settings hold at this
            // point is applied to both the interface and the search service.
            await Step(() =>
            {
                translationService.ChangeLanguage(settingsService.AppLanguage);
                searchService.InitializeSearchService(settingsService.AppLanguage, configuration.SolutionData);
                return Task.CompletedTask;
            }, "Language");

            await Step(async () =>
            {
                // The operator code is handed to the payment service only when the fiscal settings
                // contain it with a non-empty value. Otherwise the payment service is not told any
                // code here.
                if (settingsService.FiscalSettings.TryGetValue(ESettingKeys.OperatorCode, out ISettingsElement operatorCode)
                    && !string.IsNullOrEmpty(operatorCode?.Value))
                {
                    paymentService.SetOperatorCode(operatorCode.Value);
                }

                // The last sale number is read only from an initialized device, because the query
                // needs the device's serial number.
                if (paymentService.FiscalDeviceInitialized)
                {
                    ulong lastUsn = await operations.GetLastUniqueSaleNumberAsync(paymentService.FiscalPrinterSerialNumber);
                    // The stored counter is only ever raised. If the device reports 120 and the
                    // settings hold 118, the settings become 120. If the device reports 100, the
                    // settings stay at 118.
                    if (lastUsn > settingsService.UniqueSaleNumber)
                    {
                        settingsService.UniqueSaleNumber = lastUsn;
                    }
                }
            }, "Devices");

            await Step(async () =>
            {
                // The installation takes its serial number (sent with every licence request) from
                // the activation server the first time it is online.
                if (settingsService.AppSettings.TryGetValue(ESettingKeys.SerialNumber, out ISettingsElement serialNumber)
                    && string.IsNullOrEmpty(serialNumber?.Value) && await networkService.CheckConnectionAsync())
                {
                    // A new GUID in "N" format (32 hex digits, no hyphens), upper-cased, is sent
                    // to the server. The returned ID is written into the settings element taken
                    // from the dictionary, and then the local settings group is saved.
                    serialNumber.Value = await activationService.GetSoftwareIdAsync(Guid.NewGuid().ToString("N").ToUpperInvariant());
                    settingsService.UpdateSettings(ESettingGroups.LocalSettings);
                }

                // The licence check runs whether or not a serial number was fetched. However, if
                // fetching it throws, this step ends there and the check is skipped for this
                // start.
                await protectiveService.CheckLicenseAsync();
            }, "License");

            // The phone-app link listens only when its settings say it is used.
            await Step(() =>
            {
                // Start is synchronous, so it is wrapped in a completed task to fit Step.
                axisCloudService.Start();
                return Task.CompletedTask;
            }, "AxisCloud");

            await Step(async () =>
            {
                // The backup runs only when the update option parses to EveryStart and the
                // database exists right now. Without a database there is nothing to copy.
                if (settingsService.AppSettings.TryGetValue(ESettingKeys.UpdateOption, out ISettingsElement option)
                    && option?.ParseTo<int>() == (int)EBackUpOptions.EveryStart && configuration.IsDatabaseExist)
                {
                    // Old backups are pruned only after a backup reports success, so a failed
                    // backup leaves the existing copies as they are.
                    if (await backupService.BackupAsync(configuration.BackupFolderPath, configuration.DatabasePath, configuration.DatabaseName))
                    {
                        await backupService.NormalizeBackupsNumberAsync(configuration.BackupFolderPath);
                    }
                }
            }, "Backup");
        }

        /// <summary>
        /// Awaits one step and catches everything it throws. Because of this, one failing step, for
        /// example the licence server being unreachable, does not stop the later steps or fault
        /// StartAsync.
        /// </summary>
        private async Task Step(Func<Task> step, string name)
        {
            try
            {
                await step();
            }
            catch (Exception exception)
            {
                // The log context reads like "StartAsync: Devices", which names the step that
                // failed.
                loggerService.RegisterError(this, exception, $"{nameof(StartAsync)}: {name}");
            }
        }
    }
}
