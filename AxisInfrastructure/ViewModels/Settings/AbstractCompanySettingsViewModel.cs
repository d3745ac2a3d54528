/*
 * Backs a company-details settings form: it creates one company object, attaches format checks to
 * five of its fields, can fill that object from a partner lookup by key, and writes its fields
 * into the application settings. The company object is shared state, since the lookup command
 * overwrites it and the save command reads it. Saving switches a global busy state through the
 * events aggregator and drives IsSaveCommandAvailable, which is also the save command's
 * can-execute source. The button therefore stays disabled from the start of a save until its
 * result dialog has been awaited.
 */
namespace AxisInfrastructure.ViewModels.Settings;

using global::AxisInfrastructure.Services.Configuration;
using global::AxisInfrastructure.ViewModels.Forms.Common;
using global::BuildingBlocks.Enums;
using global::BuildingBlocks.Repositories.Models;
using global::BuildingBlocks.Services.DialogBox;
using global::BuildingBlocks.Services.GlobalEvents;
using global::BuildingBlocks.Services.Logger;
using global::BuildingBlocks.Services.Search;
using global::BuildingBlocks.Services.Settings;
using global::BuildingBlocks.Services.Validation;
using global::BuildingBlocks.Services.Translation;
using global::BuildingBlocks.Services.Models;
using global::Infrastructure.Services.GlobalEvents.EventsArgs;
using global::AxisInfrastructure.Helpers;
using global::AxisInfrastructure.Interfaces;

using ReactiveUI;
using Splat;
using System.Reactive;
using System.Reactive.Subjects;

public abstract class AbstractCompanySettingsViewModel : ViewModelBase
{
    #region private fields

    /// <summary>
    /// Used only by FindCompanyData to fetch partner data for a key.
    /// </summary>
    private readonly ISearchService searchService;
    /// <summary>
    /// Used only by Save to report success or failure.
    /// </summary>
    private readonly IDialogBoxService dialogBoxService;

    #endregion

    #region public properties

    /// <summary>
    /// The lookup writes into this object and Save reads from it. The constructor registers the
    /// validation rules on the instance it creates.
    /// </summary>
    public IAxisCompany Company { get; set; }
    
    public ReactiveCommand<string, Unit> FindCompanyDataCommand { get; }

    public IReactiveCommand SaveCommand { get; }
    
    /// <summary>
    /// Starts as true so Save can run at once. Save pushes false at its start and true at its end,
    /// which disables SaveCommand in between and keeps a second save from starting while one is
    /// running.
    /// </summary>
    public BehaviorSubject<bool> IsSaveCommandAvailable { get; } = new BehaviorSubject<bool>(true);

    #endregion

    #region constructor

    public AbstractCompanySettingsViewModel(
        ISettingsService settingsService,
        ILoggerService loggerService,
        IValidationService validationService,
        ITranslationService translationService,
        IEventsAggregator eventsAggregator,
        IConfigurationService configurationService,
        ISearchService searchService,
        IDialogBoxService dialogBoxService)
        : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
    {
        this.searchService = searchService;
        this.dialogBoxService = dialogBoxService;

        // The command parameter is passed on unchanged as the lookup key. FindCompanyData is async
        // void, so the command finishes as soon as the lookup reaches its first await, not when
        // the data arrives.
        this.FindCompanyDataCommand = ReactiveCommand.Create<string>((key) => this.FindCompanyData(key));
        this.SaveCommand = ReactiveCommand.Create(
            this.Save,
            this.IsSaveCommandAvailable);

        this.Company = NomenclatureHelper.CreateOurCompanyInstance(configurationService.DomainType, this.settingsService);

        // Each predicate is true only when the field is non-empty and the validation service
        // rejects it. An empty Email gives false; a non-empty address the service rejects gives
        // true, paired with the msgInvalidEmail key. The next four lines apply the same pattern to
        // the tax number, VAT number, IBAN and BIC.
        this.Company.RegisterValidationData<string>(nameof(this.Company.Email), () => !string.IsNullOrEmpty(this.Company.Email) && !validationService.IsEmail(this.Company.Email), "msgInvalidEmail");
        this.Company.RegisterValidationData<string>(nameof(this.Company.TaxNumber), () => !string.IsNullOrEmpty(this.Company.TaxNumber) && !validationService.IsValidTaxNumber(this.Company.TaxNumber), "msgInvalidTaxNumber");
        this.Company.RegisterValidationData<string>(nameof(this.Company.VATNumber), () => !string.IsNullOrEmpty(this.Company.VATNumber) && !validationService.IsValidVATNumber(this.Company.VATNumber), "msgInvalidVATNumber");
        this.Company.RegisterValidationData<string>(nameof(this.Company.IBAN), () => !string.IsNullOrEmpty(this.Company.IBAN) && !validationService.IsValidIBAN(this.Company.IBAN), "msgInvalidIBAN");
        this.Company.RegisterValidationData<string>(nameof(this.Company.BankBIC), () => !string.IsNullOrEmpty(this.Company.BankBIC) && !validationService.IsBIC(this.Company.BankBIC), "msgInvalidBankBIC");
    }

    #endregion

    #region private methods

    private async void FindCompanyData(string key)
    {
        // A null or empty key starts no search and leaves Company unchanged.
        if (!string.IsNullOrEmpty(key))
        {
            var partner = await this.searchService.GetPartnerData(key);
            
            // When no partner is returned, the current values stay as they are; otherwise the
            // partner is handed to Company.Copy.
            if (partner != null)
                this.Company.Copy(partner);
        }
    }

    private async void Save()
    {
        // Becomes true only after all writes and UpdateSettings complete, so the finally block
        // picks the error dialog for any exception.
        bool isSettingsSaved = false;
        try
        {
            this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            this.IsSaveCommandAvailable.OnNext(false);

            // All eleven entries are assigned before UpdateSettings is called for the COMPANY
            // group. If an indexer throws partway through, UpdateSettings is skipped.
            this.settingsService.AppSettings[ESettingKeys.COMPANY_NAME].Value = this.Company.Name;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_PRINCIPAL].Value = this.Company.Principal;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_CITY].Value = this.Company.City;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_ADDRESS].Value = this.Company.Address;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_PHONE].Value = this.Company.Phone;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_EMAIL].Value = this.Company.Email;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_TAXNUMBER].Value = this.Company.TaxNumber;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_VATNUMBER].Value = this.Company.VATNumber;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_BANK_NAME].Value = this.Company.BankName;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_BANK_BIC].Value = this.Company.BankBIC;
            this.settingsService.AppSettings[ESettingKeys.COMPANY_IBAN].Value = this.Company.IBAN;

            this.settingsService.UpdateSettings(ESettingGroups.COMPANY);

            isSettingsSaved = true;
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so the user learns of it only through the
            // error dialog.
            this.loggerService.RegisterError(this, ex, nameof(AbstractCompanySettingsViewModel));

            isSettingsSaved = false;
        }
        finally
        {
            // Busy state is cleared before the dialog is awaited, so it is already off while the
            // dialog is shown.
            this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));


            if (isSettingsSaved)
                await this.dialogBoxService.ShowOkDialogAsync(
                    this.translationService.LocalizeInterface("msgSettingsSuccessfullySaved"),
                    this.translationService.LocalizeInterface("strSuccess"),
                    EDialogBoxIcons.Success);
            else
                await this.dialogBoxService.ShowOkDialogAsync(
                    this.translationService.LocalizeInterface("msgErrorDuringSavingSettings"),
                    this.translationService.LocalizeInterface("strError"),
                    EDialogBoxIcons.Error);

            // Re-enabled only after the awaited dialog call returns.
            this.IsSaveCommandAvailable.OnNext(true);
        }
    }

    #endregion
}
