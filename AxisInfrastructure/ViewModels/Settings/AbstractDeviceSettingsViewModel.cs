/*
 * Drives a device settings page made of five section models: fiscal device, POS terminal, scales,
 * COM scanner and cloud, each built here from the injected services. The sections are also kept in
 * an ordered list, each paired with its ESettingsParameters value. Save walks that list, awaiting
 * each section's SaveAsync in turn and raising a SettingsParameterChangedEventArgs for every
 * section it attempts. It stops at the first failure and then shows one result dialog.
 * ExpandSection sets the matching expansion flag, and CloseView disposes four of the section
 * models before the base close runs.
 */
namespace AxisInfrastructure.ViewModels.Settings;

using global::Infrastructure.Helpers.Interfaces;
using global::AxisInfrastructure.Enums;
using global::AxisInfrastructure.Models;
using global::AxisInfrastructure.Services.GlobalEvents.EventsArgs;

using global::BuildingBlocks.Enums;
using global::BuildingBlocks.Services.GlobalEvents;
using global::BuildingBlocks.Services.Logger;
using global::BuildingBlocks.Services.Settings;
using global::BuildingBlocks.Services.Payment;
using global::BuildingBlocks.Services.Validation;
using global::BuildingBlocks.Services.Translation;
using global::BuildingBlocks.Services.DialogBox;
using global::BuildingBlocks.Services.Models;
using global::BuildingBlocks.Services.Scales;
using global::BuildingBlocks.Services.Scan;
using global::BuildingBlocks.Services.ActivityObserver;
using global::BuildingBlocks.Services.AxisCloud;
using global::BuildingBlocks.Services.Network;

using global::Infrastructure.ViewModels.SwitchableViews.Pages.Settings;
using global::Infrastructure.Services.GlobalEvents.EventsArgs;
using global::Infrastructure.Services.Payment;
using global::Infrastructure.Models.ViewModel.Integrations;
using global::Infrastructure.Models.ViewModel.Devices;

using global::Telbebex.DeviceService.Enums;
using global::Telbebex.DeviceService.Interfaces;

using ReactiveUI;
using System.Reactive.Subjects;

public abstract class AbstractDeviceSettingsViewModel : ViewModelBase
{
    #region private fields
    
    private readonly IDialogBoxService dialogBoxService;

    /// <summary>
    /// The list order is the save order: fiscal device, POS terminal, scales, scanner, cloud. Each
    /// entry's enum value is what the change event reports for that section.
    /// </summary>
    private readonly IList<SettingsSectionModel<ESettingsParameters, ISettingsSection>> deviceSettings;

    /// <summary>
    /// Backing fields for the container flags. ExpandSection only ever sets them to true; the
    /// public setters let the view set them either way.
    /// </summary>
    private bool isFiscalDeviceContainerExpanded;
    private bool isPOSTerminalContainerExpanded;
    private bool isScalesContainerExpanded;
    private bool isScannerContainerExpanded;
    private bool isAxisCloudContainerExpanded;

    #endregion

    #region public properties

    /// <summary> Команда сохранения текущих настроек в базу данных. </summary>
    public IReactiveCommand SaveCommand { get; }

    /// <summary>
    /// Starts as true. Save pushes false while it runs and true afterwards, and SaveCommand uses it
    /// as its can-execute source.
    /// </summary>
    public BehaviorSubject<bool> IsSaveCommandAvailable { get; } = new(true);

    public COMScannerSettingsModel COMScanner { get; private set; }
    
    public POSTerminalSettingsModel POSTerminal { get; private set; }

    public FiscalDeviceSettingsModel FiscalDevice { get; private set; }

    public ScalesSettingsModel Scales { get; private set; }
    
    public AxisCloudSettingsModel AxisCloud { get; private set; }

    public bool IsFiscalDeviceContainerExpanded
    {
        get => this.isFiscalDeviceContainerExpanded;

        // RaiseAndSetIfChanged raises a property change only when the value actually differs, so
        // setting true on an open container notifies nothing. The other four flags follow the same
        // pattern.
        set => this.RaiseAndSetIfChanged(ref this.isFiscalDeviceContainerExpanded, value);
    }
    
    public bool IsPOSTerminalContainerExpanded
    {
        get => this.isPOSTerminalContainerExpanded;

        set => this.RaiseAndSetIfChanged(ref this.isPOSTerminalContainerExpanded, value);
    }
    
    public bool IsScalesContainerExpanded
    {
        get => this.isScalesContainerExpanded;

        set => this.RaiseAndSetIfChanged(ref this.isScalesContainerExpanded, value);
    }
    
    public bool IsScannerContainerExpanded
    {
        get => this.isScannerContainerExpanded;

        set => this.RaiseAndSetIfChanged(ref this.isScannerContainerExpanded, value);
    }

    public bool IsAxisCloudContainerExpanded
    {
        get => this.isAxisCloudContainerExpanded;

        set => this.RaiseAndSetIfChanged(ref this.isAxisCloudContainerExpanded, value);
    }

    #endregion

    #region constructor

    public AbstractDeviceSettingsViewModel(
        ISettingsService settingsService,
        ILoggerService loggerService,
        IValidationService validationService,
        ITranslationService translationService,
        IEventsAggregator eventsAggregator,
        IDialogBoxService dialogBoxService,
        IScanService scanningService,
        IModelsService modelsService,
        IActivityObserverService activityObserver,
        IPaymentService paymentService,
        IReceiptProvider receiptProvider,
        IPaymentTypesProvider paymentTypesProvider,
        IOperations operationsRepository,
        IScalesService<EScalesModels> scalesService,
        IAxisCloudService axisCloudService,
        INetworkService networkService)
        : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
    {
        this.dialogBoxService = dialogBoxService;

        this.COMScanner = new COMScannerSettingsModel(
            scanningService,
            eventsAggregator,
            loggerService,
            settingsService,
            translationService,
            validationService,
            modelsService,
            activityObserver);

        this.POSTerminal = new POSTerminalSettingsModel(
            paymentService,
            operationsRepository,
            eventsAggregator,
            loggerService,
            settingsService,
            translationService,
            validationService,
            modelsService,
            activityObserver);

        this.FiscalDevice = new FiscalDeviceSettingsModel(
            paymentService,
            receiptProvider,
            paymentTypesProvider,
            operationsRepository,
            eventsAggregator,
            loggerService,
            settingsService,
            translationService,
            validationService,
            modelsService,
            activityObserver);

        this.Scales = new ScalesSettingsModel(
            scalesService,
            eventsAggregator,
            loggerService,
            settingsService,
            translationService,
            validationService,
            modelsService,
            activityObserver);

        // Unlike the other four models, this one receives the network service and no models
        // service or activity observer.
        this.AxisCloud = new(axisCloudService, networkService, eventsAggregator, loggerService, settingsService, translationService, validationService);

        // Every model built above appears here once, so Save covers all five sections.
        this.deviceSettings = new List<SettingsSectionModel<ESettingsParameters, ISettingsSection>>
        {
            new(ESettingsParameters.FiscalDevice, this.FiscalDevice),
            new(ESettingsParameters.POSTerminal, this.POSTerminal),
            new(ESettingsParameters.Scales, this.Scales),
            new(ESettingsParameters.Scanner, this.COMScanner),
            new(ESettingsParameters.AxisCloud, this.AxisCloud),

        };

        // The command's can-execute follows IsSaveCommandAvailable, so it is enabled from the
        // start.
        this.SaveCommand = ReactiveCommand.Create(this.Save, this.IsSaveCommandAvailable);

        // обновить для фискального аппарата вводимые символы
        this.UpdateOperatorCode();
    }

    #endregion

    #region public methods

    /// <summary> Метод обновляет символы, которые вводятся в подзвании фискального аппарата. </summary>
    public void UpdateOperatorCode() =>
        this.FiscalDevice.Fiscal.OperatorCode = this.settingsService.FiscalSettings[ESettingKeys.FISCAL_DEVICE_OPERATOR_CODE].ParseTo<int>();

    /// <summary> Метод разворачивает нужный раздел с настройками подключения оборудования. </summary>
    /// <param name="settingsParameter"> Неоходимый тип оборудования. </param>
    public void ExpandSection(ESettingsParameters settingsParameter)
    {
        // Only the flag for the requested section is set to true; containers that are already open
        // are not collapsed. Any value without a case falls to default and changes nothing.
        switch (settingsParameter)
        {
            case ESettingsParameters.FiscalDevice:

                this.IsFiscalDeviceContainerExpanded = true;

                break;
            case ESettingsParameters.POSTerminal:

                this.IsPOSTerminalContainerExpanded = true;

                break;
            case ESettingsParameters.Scales:

                this.IsScalesContainerExpanded = true;

                break;
            case ESettingsParameters.Scanner:

                this.IsScannerContainerExpanded = true;

                break;
            case ESettingsParameters.AxisCloud:

                this.IsAxisCloudContainerExpanded = true;

                break;
            default:
                break;
        }
    }

    #endregion

    #region private methods

    /// <summary> Метод закрытия страницы настроек (освобождение ресурсов, занятых ViewModel). </summary>
    protected override void CloseView()
    {
        // The four models are disposed before the base close runs.
        this.POSTerminal.Dispose();
        this.FiscalDevice.Dispose();
        this.Scales.Dispose();
        this.COMScanner.Dispose();

        base.CloseView();
    }

    /// <summary>
    /// async void: an exception from a section's SaveAsync is reported as that section's failure.
    /// </summary>
    private async void Save()
    {
        // Busy state is set and the button disabled before any section is saved.
        this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
        this.IsSaveCommandAvailable.OnNext(false);

        // The starting result is valid with an empty description, so an empty section list would
        // end in the success dialog.
        var result = new SettingsSectionDescription(true, this.GetType(), string.Empty);

        foreach (var section in this.deviceSettings)
        {
            try
            {
                // Sections are awaited one after another, so a section starts saving only after
                // the previous one has finished.
                result = await section.Section.SaveAsync();
            }
            catch (Exception ex)
            {
                // A thrown exception becomes a failed result whose description is the exception
                // message, which the error dialog shows later. The type recorded is the view
                // model's runtime type, not the section's.
                result = new SettingsSectionDescription(false, this.GetType(), ex.Message);
            }

            // The event is raised for every attempted section, including the one that just failed,
            // before the validity check.
            this.eventsAggregator.InvokeCallBacks(new SettingsParameterChangedEventArgs(section.SectionType));

            // Stops at the first failure. For example, if the POS terminal fails, the fiscal
            // device has already been saved, both raise events, and the scales, scanner and cloud
            // sections are never saved.
            if (!result.IsValid)
            {
                break;
            }
        }

        // Busy state is cleared before either dialog is awaited.
        this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

        if (result.IsValid)
        {
            await this.dialogBoxService.ShowOkDialogAsync(
                this.translationService.LocalizeInterface("msgSettingsSuccessfullySaved"),
                this.translationService.LocalizeInterface("strSuccess"),
                EDialogBoxIcons.Success);
        }
        else
        {
            // The message is the failing section's own description, passed as is, while the title
            // is localized.
            await this.dialogBoxService.ShowOkDialogAsync(
                result.Description,
                this.translationService.LocalizeInterface("strError"),
                EDialogBoxIcons.Error);
        }

        // Re-enabled only after the awaited dialog call returns.
        this.IsSaveCommandAvailable.OnNext(true);
    }

    #endregion
}
