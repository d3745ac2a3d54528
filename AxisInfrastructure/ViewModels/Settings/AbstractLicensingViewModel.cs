using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using ReactiveUI;
using System;
using System.Diagnostics;
using System.Net;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace AxisInfrastructure.ViewModels.Settings
{
    /// <summary>
    /// Base class that implements common logic for the licensing settings page.
    /// </summary>
    public abstract class AbstractLicensingViewModel : ViewModelBase, IStatus
    {
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Instance of ActivationService.
        /// </summary>
        private readonly IActivationService activationService;

        /// <summary>
        /// A license code.
        /// </summary>
        private string licenseCode;

        /// <summary>
        /// The status of the view is changed.
        /// </summary>
        private string status;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractLicensingViewModel"/> class.
        /// </summary>
        /// <param name="settingsService">Settings service.</param>
        /// <param name="loggerService">Logger service.</param>
        /// <param name="validationService">Validation service instance.</param>
        /// <param name="translationService">The translation service.</param>
        /// <param name="eventsAggregator">Event aggregator service.</param>
        /// <param name="activationService">Activation service instance.</param>
        public AbstractLicensingViewModel(
            ISettingsService settingsService,
            ILoggerService loggerService,
            IValidationService validationService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IConfigurationService configurationService,
            IActivationService activationService)
            : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.configurationService = configurationService;
            this.activationService = activationService;
            this.licenseCode = string.Empty;
            this.status = string.Empty;
            this.ActivateCommand = ReactiveCommand.Create(this.Activate, this.IsActivateCommandAvailable);
            this.BuyLicenseCommand = ReactiveCommand.Create(this.BuyLicenseAsync);
        }

        /// <summary>
        /// Gets behavior subject for <see cref="ActivateCommand"/> command execution availability.
        /// </summary>
        public BehaviorSubject<bool> IsActivateCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>
        /// Gets or sets a license code.
        /// </summary>
        public string LicenseCode
        {
            get
            {
                return this.licenseCode ?? (this.licenseCode = string.Empty);
            }
            set
            {
                this.RaiseAndSetIfChanged(ref this.licenseCode, value);
            }
        }

        /// <summary>
        /// Gets a command that performs an attempt to activate licence.
        /// </summary>
        public IReactiveCommand ActivateCommand { get; }

        /// <summary>
        /// Gets a command that performs an attempt to open browser window for licence purchasing.
        /// </summary>
        public IReactiveCommand BuyLicenseCommand { get; }

        /// <summary>
        /// Gets of sets a current operation status.
        /// </summary>
        public string Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this.status, value);
                this.StatusChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Event fires when the status is changed.
        /// </summary>
        public event Action<string> StatusChanged;

        private async void Activate()
        {
            // Dashes and spaces are removed, so a key can be entered in groups. The length check
            // then applies to the bare characters only.
            string license = this.LicenseCode.Replace("-", string.Empty).Replace(" ", string.Empty);
            // Keys that do not have exactly 12 characters are rejected locally, without calling
            // the activation service.
            if (license.Length == 12)
            {
                this.IsActivateCommandAvailable.OnNext(false);
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
                // The device serial number is sent together with the key, so activation is tied to
                // this installation.
                IActivationResponse activationResponse = await this.activationService.ActivateLicenseAsync(this.settingsService.AppSettings[ESettingKeys.SerialNumber].ParseTo<string>(), license);
                // A non-OK HTTP status is reported with its code and the raw message. The OK
                // branch still splits into success and a service-reported error.
                if (activationResponse.StatusCode == HttpStatusCode.OK)
                {
                    if (activationResponse.ErrorType == EActivationErrors.NoError)
                    {
                        // The expiration date is parsed with the current culture's rules, so the
                        // service's date format has to match that culture or Parse throws.
                        this.settingsService.ExpirationDate = DateTime.Parse(activationResponse.ExpirationDate);
                        // Only the last four characters of the key are written to the log. For
                        // example, ABCD12345678 is logged as ********5678.
                        this.loggerService.RegisterError(EApplicationLogEvents.LicenceActivation, $"The application is activated: {MaskLicenseCode(license)} => {activationResponse.ExpirationDate}");
                        this.Status = string.Format(this.translationService.LocalizeInterface("msgSuccesfullActivation"), this.settingsService.ExpirationDate.ToShortDateString());
                    }
                    else
                    {
                        this.loggerService.RegisterError(EApplicationLogEvents.LicenceActivation, $"The application is not activated: {MaskLicenseCode(license)} => {activationResponse.Message}");
                        // The service message is used as a translation key here.
                        this.Status = this.translationService.LocalizeInterface(activationResponse.Message);
                    }
                }
                else
                {
                    this.Status = $"{this.translationService.LocalizeInterface("msgServerCommunicationError")}\n{activationResponse.StatusCode}: {activationResponse.Message}.";
                }

                // These resets run only on the normal path. An exception from the service or from
                // DateTime.Parse leaves the busy state on and the command disabled.
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
                this.IsActivateCommandAvailable.OnNext(true);
            }
            else
            {
                this.Status = this.translationService.LocalizeInterface("msgInvalidLicenseKey");
            }
        }

        /// <summary>
        /// Hides all but the last characters of a license code for logging.
        /// </summary>
        private static string MaskLicenseCode(string code)
        {
            // Codes of four characters or fewer are returned unmasked.
            return code.Length > 4 ? new string('*', code.Length - 4) + code.Substring(code.Length - 4) : code;
        }

        private async void BuyLicenseAsync()
        {
            await Task.Run(() =>
            {
                int solutionCode = (int)this.configurationService.SolutionData;
                string serialNumber = this.settingsService.AppSettings[ESettingKeys.SerialNumber].ParseTo<string>();
                int lang = (int)this.settingsService.AppLanguage;
                // The serial number is escaped because it goes into a query string. A null serial
                // becomes an empty value, so the URL is still built.
                string path = $"https://payment.example/?ProductID={solutionCode}&SerialNumber={Uri.EscapeDataString(serialNumber ?? string.Empty)}&lang={lang}";
                if (Uri.IsWellFormedUriString(path, UriKind.RelativeOrAbsolute))
                {
                    // UseShellExecute is needed on .NET Core and later for a URL to open in the
                    // default browser instead of being run as a file. Where no browser can be
                    // started the link is shown instead (an exception here would end the program).
                    try
                    {
                        Process.Start(new ProcessStartInfo { FileName = path, UseShellExecute = true });
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        this.Status = path;
                    }
                }
            });
        }
    }
}
