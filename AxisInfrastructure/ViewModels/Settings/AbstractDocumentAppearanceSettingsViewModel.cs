/*
 * Drives a settings page where the user picks the header and footer images printed on documents,
 * with a preview of sample sale lines and their VAT totals. The constructor loads the stored image
 * paths from the configuration service, builds four hard-coded order lines and computes the totals
 * once. The four commands are each gated by a BehaviorSubject that the action sets to false while
 * it runs and back to true in its finally block. Picking a file only changes HeaderPath or
 * FooterPath. SaveChanges writes those paths back to configuration, while the reset action
 * overwrites the configured image files straight away.
 */
using AxisDomain.Interfaces;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Services.DialogBox;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using Telbebex.PDFCreator;
using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.IO;
using AxisDomain.Nomenclatures;

namespace AxisInfrastructure.ViewModels.Settings
{
    /// <summary>
    /// Base view model for document customization.
    /// </summary>
    public abstract class AbstractDocumentAppearanceSettingsViewModel : ViewModelBase, IStatus
    {
        #region Private Fields
        /// <summary>
        /// The configuration service.
        /// </summary>
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// File picker service.
        /// </summary>
        private readonly IDialogBoxService dialogBoxService;
        
        /// <summary>
        /// File filter list.
        /// </summary>
        private readonly IList<IFileFilter> dialogFilters;

        /// <summary>
        /// The status of the view is changed.
        /// </summary>
        private string status;

        /// <summary>
        /// The document's header path.
        /// </summary>
        private string headerPath;

        /// <summary>
        /// The document's footer path.
        /// </summary>
        private string footerPath;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractDocumentAppearanceSettingsViewModel"/> class.
        /// </summary>
        /// <param name="settingsService">Settings service.</param>
        /// <param name="loggerService">Logger service.</param>
        /// <param name="validationService">Validation service instance.</param>
        /// <param name="translationService">The translation service.</param>
        /// <param name="eventsAggregator">Event aggregator service.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="dialogBoxService">Dialog box service.</param>
        public AbstractDocumentAppearanceSettingsViewModel( ISettingsService settingsService,
                                                            ILoggerService loggerService,
                                                            IValidationService validationService,
                                                            ITranslationService translationService,
                                                            IEventsAggregator eventsAggregator,
                                                            IConfigurationService configurationService,
                                                            IDialogBoxService dialogBoxService,
                                                            IOperationHeaderRepository operationHeader)
            : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            // Stored for use by the commands; the configuration service also supplies the stored
            // image paths and the price mode for the sample lines.
            this.configurationService = configurationService;
            this.dialogBoxService = dialogBoxService;
            // The editable paths start as the stored ones, so SaveChanges sees no difference until
            // a command replaces one of them.
            this.headerPath = configurationService.DocumentHeader;
            this.footerPath = configurationService.DocumentFooter;
            // Only image file types are offered by the open dialogs of both change commands.
            this.dialogFilters = FileFilterModel.GetImagesFileFilters();
            // Starts empty so the Status setter compares against a real string rather than null.
            this.status = string.Empty;
            // One helper, built from the configured country and the operation header repository,
            // is shared by every sample product and order line below.
            INomenclatureHelper nomenclatureHelper = NomenclatureHelper.CreateNomenclatureHelper(settingsService.Country, operationHeader);
            // Four fixed sale lines: two in a VAT group with value 0 and two in a group with value
            // 20. The totals below filter on exactly these two values, so a line in any other
            // group would count toward no total.
            this.SaleRecords = new List<IAxisOrderItem>
                               {
                                   new OrderItemModel(new ItemModel(new AxisProduct(1, "Item 1", "01", string.Empty, "kg", 1.35M, new AxisVATGroup(0, "zero", "0", 0), null, 0, nomenclatureHelper), nomenclatureHelper, this.configurationService), EOperTypes.SaleDocument, this.configurationService.OperationsPriceMode[EOperTypes.SaleDocument], this.settingsService, this.validationService, nomenclatureHelper){Qty = 2},
                                   new OrderItemModel(new ItemModel(new AxisProduct(2, "Item 2", "02", string.Empty, "box", 3.15M, new AxisVATGroup(0, "zero", "0", 0), null, 0, nomenclatureHelper), nomenclatureHelper, this.configurationService), EOperTypes.SaleDocument, this.configurationService.OperationsPriceMode[EOperTypes.SaleDocument], this.settingsService, this.validationService, nomenclatureHelper){Qty = 1},
                                   new OrderItemModel(new ItemModel(new AxisProduct(3, "Item 3", "03", string.Empty, "l", 2, new AxisVATGroup(0, "standart", "st", 20), null, 0, nomenclatureHelper), nomenclatureHelper, this.configurationService), EOperTypes.SaleDocument, this.configurationService.OperationsPriceMode[EOperTypes.SaleDocument], this.settingsService, this.validationService, nomenclatureHelper){Qty = 1.5M},
                                   new OrderItemModel(new ItemModel(new AxisProduct(4, "Item 4", "04", string.Empty, "kg", 2.5M, new AxisVATGroup(0, "standart", "st", 20), null, 0, nomenclatureHelper), nomenclatureHelper, this.configurationService), EOperTypes.SaleDocument, this.configurationService.OperationsPriceMode[EOperTypes.SaleDocument], this.settingsService, this.validationService, nomenclatureHelper){Qty = 1.5M}
                               };

            // FirstVAT is the per-unit VAT times quantity, summed over zero-group lines and
            // rounded to two places. Math.Round on a decimal uses banker's rounding, so 1.125
            // becomes 1.12.
            this.FirstVAT = Math.Round(this.SaleRecords.Where(s => s.Item.VATGroup.Value == 0).Sum(s => s.VAT * s.Qty), 2);
            // The base is the rounded sum of line Amounts minus the VAT, which treats Amount as
            // VAT-inclusive. For example, amounts of 2.70 and 3.15 with no VAT give a base of
            // 5.85.
            this.FirstVATBase = Math.Round(this.SaleRecords.Where(s => s.Item.VATGroup.Value == 0).Sum(s => s.Amount), 2) - FirstVAT;
            // Same calculation for the group with value 20. For example, VAT times quantity
            // summing to 1.124 gives 1.12.
            this.SecondVAT = Math.Round(this.SaleRecords.Where(s => s.Item.VATGroup.Value == 20).Sum(s => s.VAT * s.Qty), 2);
            // If those lines' Amounts sum to 6.75, the base is 6.75 - 1.12 = 5.63.
            this.SecondVATBase = Math.Round(this.SaleRecords.Where(s => s.Item.VATGroup.Value == 20).Sum(s => s.Amount), 2) - SecondVAT;
            // Each base already has its VAT subtracted, so adding the four parts gives back the
            // two rounded Amount sums, 5.85 + 6.75 = 12.60 in the example.
            this.Amount = FirstVAT + FirstVATBase + SecondVAT + SecondVATBase;
            // Always written in English words and in BGN, whatever the application language or
            // country setting.
            this.AmountInWords = ELanguages.English.MoneyByWords(Amount, ECurrencies.BGN);

            // Each command is enabled by its own subject, so disabling one during its run does not
            // block the others.
            this.ChangeHeaderCommand = ReactiveCommand.Create(this.ChangeHeader, this.IsChangeHeaderCommandAvailable);
            this.ChangeFooterCommand = ReactiveCommand.Create(this.ChangeFooter, this.IsChangeFooterCommandAvailable);
            // The reset command restores both the header and the footer together.
            this.ResetLogoCommand = ReactiveCommand.Create(this.SetDefaultHeader_Footer, this.IsResetLogoCommandAvailable);
            this.SaveChangesCommand = ReactiveCommand.Create(this.SaveChanges, this.IsSaveChangesCommandAvailable);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets behavior subject for <see cref="ChangeHeaderCommand"/> command execution availability.
        /// </summary>
        public BehaviorSubject<bool> IsChangeHeaderCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>
        /// Gets behavior subject for <see cref="ChangeFooterCommand"/> command execution availability.
        /// </summary>
        public BehaviorSubject<bool> IsChangeFooterCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>
        ///  Gets behavior subject for <see cref="SaveChangesCommand"/> command execution availability.
        /// </summary>
        public BehaviorSubject<bool> IsSaveChangesCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>
        /// Gets behavior subject for <see cref="ResetLogoCommand"/> command execution availability.
        /// </summary>
        public BehaviorSubject<bool> IsResetLogoCommandAvailable { get; } = new BehaviorSubject<bool>(true);

        /// <summary>
        /// Gets model of Tablular Part.
        /// </summary>
        public List<IAxisOrderItem> SaleRecords { get; private set; }

        /// <summary>
        /// Gets or sets the document's header path.
        /// </summary>
        public string HeaderPath
        {
            // Bound by the view so it can show the chosen header image.
            get
            {
                // May hold a path that has not been saved to configuration yet.
                return this.headerPath;
            }

            // Set by ChangeHeader and by the reset action.
            set
            {
                // Notifies the view only when the string actually changes.
                this.RaiseAndSetIfChanged(ref this.headerPath, value);
            }
        }

        /// <summary>
        /// Gets or sets the document's footer path.
        /// </summary>
        public string FooterPath
        {
            // Bound by the view so it can show the chosen footer image.
            get
            {
                // May hold a path that has not been saved to configuration yet.
                return this.footerPath;
            }
            
            // Set by ChangeFooter and by the reset action.
            set
            {
                // Notifies the view only when the string actually changes.
                this.RaiseAndSetIfChanged(ref this.footerPath, value);
            }
        }

        /// <summary>
        /// Gets total amount of taxable supplies by 0 VAT.
        /// </summary>
        public decimal FirstVATBase { get; private set; }

        /// <summary>
        /// Gets VAT amount for total amount of taxable supplies by 0.
        /// </summary>
        public decimal FirstVAT { get; private set; }

        /// <summary>
        /// Gets total amount of taxable supplies by 20 VAT.
        /// </summary>
        public decimal SecondVATBase { get; private set; }

        /// <summary>
        /// Gets VAT amount for total amount of taxable supplies by 20 VAT.
        /// </summary>
        public decimal SecondVAT { get; private set; }

        /// <summary>
        /// Gets total amount.
        /// </summary>
        public decimal Amount { get; private set; }

        /// <summary>
        /// Gets total amount in words.
        /// </summary>
        public string AmountInWords { get; private set; }

        /// <summary>
        /// Command for change header.
        /// </summary>
        public IReactiveCommand ChangeHeaderCommand { get; }

        /// <summary>
        /// Command for change footer.
        /// </summary>
        public IReactiveCommand ChangeFooterCommand { get; }

        /// <summary>
        /// Command that saves changes.
        /// </summary>
        public IReactiveCommand SaveChangesCommand { get; }

        /// <summary>
        /// Command for reset logo.
        /// </summary>
        public IReactiveCommand ResetLogoCommand { get; }
        #endregion

        #region Private methids
        /// <summary>
        /// Change header.
        /// </summary>
        private async void ChangeHeader()
        {
            // The method is async void, so any exception has to be caught here; otherwise it would
            // escape to the synchronization context.
            try
            {
                // Disables the command while the dialog is open, so a second click cannot open
                // another dialog.
                this.IsChangeHeaderCommandAvailable.OnNext(false);
                // Open file dialog.
                string[] filePath = await this.dialogBoxService.ShowOpenFileDialogAsync(this.dialogFilters, false);

                // Check if file path is not null and path is not empty.
                if (filePath != null && filePath.Length != 0)
                {
                    // Only the first returned path is used. A cancelled dialog gives null or an
                    // empty array, and the current path is kept.
                    this.HeaderPath = filePath[0];
                }
            }
            catch (Exception exception)
            {
                // Errors are only logged here; Status is not changed.
                loggerService.RegisterError(this, exception);
            }
            finally
            {
                // Runs on success, cancel and error alike, so the button never stays disabled.
                this.IsChangeHeaderCommandAvailable.OnNext(true);
            }
        }

        /// <summary>
        /// Change footer.
        /// </summary>
        private async void ChangeFooter()
        {
            // Same structure as ChangeHeader, applied to the footer.
            try
            {
                // Blocks a second dialog while this one is open.
                this.IsChangeFooterCommandAvailable.OnNext(false);
                // Open file dialog.
                string[] filePath = await this.dialogBoxService.ShowOpenFileDialogAsync(this.dialogFilters, false);

                // Check if file path is not null and path is not empty.
                if (filePath != null && filePath.Length != 0)
                {
                    // Only the first returned path is used; on cancel the footer path stays
                    // unchanged.
                    this.FooterPath = filePath[0];
                }
            }
            catch (Exception exception)
            {
                // Only logged; no status message is set.
                loggerService.RegisterError(this, exception);
            }
            finally
            {
                // Re-enables the command in every outcome.
                this.IsChangeFooterCommandAvailable.OnNext(true);
            }
        }

        /// <summary>
        /// Set default values for header and footer.
        /// </summary>
        private void SetDefaultHeader_Footer()
        {
            // Runs synchronously, unlike the two change commands.
            try
            {
                // The busy event is raised before any file work, and the finally block always
                // clears it.
                this.IsResetLogoCommandAvailable.OnNext(false);
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

                // Creates an instance of the PDF document type and discards it.
                _ = new TelbebexPdfDocument();
                // Loads the bundled default images from the application's Avalonia assets.
                IAssetLoader assets = new StandardAssetLoader();

                if (assets != null)
                {
                    // The header and footer images are looked up independently, so one can be
                    // restored when the other asset is not found.
                    var headerUri = assets.GetAssetsImageUri("", "documentHeader.png");
                    if (headerUri != null)
                    {
                        // Decodes the bundled PNG; the using block disposes the bitmap after
                        // saving.
                        using (var bitmap = new Bitmap(assets.Open(headerUri)))
                        {
                            // Overwrites the image file at the configured header path. This takes
                            // effect immediately, without going through SaveChanges.
                            bitmap.Save(this.configurationService.DocumentHeader);
                        }

                        // Points the editable path back to the configured file, discarding any
                        // path that was picked but not saved.
                        this.HeaderPath = this.configurationService.DocumentHeader;
                    }

                    // The same steps for the footer image.
                    var footerUri = assets.GetAssetsImageUri("", "documentFooter.png");
                    if (footerUri != null)
                    {
                        using (var bitmap = new Bitmap(assets.Open(footerUri)))
                        {
                            // Overwrites the configured footer file straight away.
                            bitmap.Save(this.configurationService.DocumentFooter);
                        }

                        // Resets the editable footer path to the configured one.
                        this.FooterPath = this.configurationService.DocumentFooter;
                    }
                }

                // Raised explicitly because RaiseAndSetIfChanged stays silent when the path string
                // is unchanged, yet the file behind it was rewritten, and the view must reload it.
                this.RaisePropertyChanged(nameof(this.HeaderPath));
                // Same reason for the footer.
                this.RaisePropertyChanged(nameof(this.FooterPath));
            }
            catch (Exception exception)
            {
                 // Tells the user through Status that the reset failed, in the localized message;
                 // the detail goes to the log.
                 this.Status = this.translationService.LocalizeInterface("msgErrorDuringResetHeaderFooter");
                 this.loggerService.RegisterError(this, exception);
            }
            finally
            {
                // Clears the busy state on both success and failure.
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
                this.IsResetLogoCommandAvailable.OnNext(true);
            }
        }

        /// <summary>
        /// Save changes.
        /// </summary>
        private async void SaveChanges()
        {
            // Decides which dialog the finally block shows.
            bool hasChanges = false;
            try
            {
                // Disabled until the result dialog has been closed.
                this.IsSaveChangesCommandAvailable.OnNext(false);
                // Busy state covers only the configuration writes.
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

                // Adopts the new path only if it differs from the stored one and the file exists;
                // a missing file is skipped without a message.
                if(!this.configurationService.DocumentHeader.Equals(this.HeaderPath) && File.Exists(this.HeaderPath))
                {
                    // Assigning the path to the configuration service is the step that saves it.
                    this.configurationService.DocumentHeader = this.HeaderPath;
                }

                // Same rule for the footer.
                if(!this.configurationService.DocumentFooter.Equals(this.FooterPath) && File.Exists(this.FooterPath))
                {
                    this.configurationService.DocumentFooter = this.FooterPath;
                }

                // Becomes true whenever both checks finish without an exception, even if neither
                // path changed. The success dialog therefore means only that no error was thrown.
                hasChanges = true;
            }
            catch (Exception exception)
            {
                // The failure dialog in the finally block reports the error to the user.
                this.loggerService.RegisterError(this, exception);
            }
            finally
            {
                // The busy state is cleared before the dialog is awaited.
                this.eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
                // Picks the success or the error dialog.
                if (hasChanges)
                {
                    // Shows localized text with a check icon.
                    await this.dialogBoxService.ShowOkDialogAsync(this.translationService.LocalizeInterface("msgSettingsSuccessfullySaved"), this.translationService.LocalizeInterface("strSuccess"), EDialogBoxIcons.Checked);
                }
                else
                {
                    // Shows localized text with an error icon.
                    await this.dialogBoxService.ShowOkDialogAsync(this.translationService.LocalizeInterface("msgErrorDuringSavingSettings"), this.translationService.LocalizeInterface("strError"), EDialogBoxIcons.Error);
                }

                // Runs only after the awaited dialog has closed, so the user cannot save again
                // while it is still showing.
                this.IsSaveChangesCommandAvailable.OnNext(true);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Event fires when the status is changed.
        /// </summary>
        public event Action<string> StatusChanged;

        /// <summary>
        /// Gets of sets the current operation status.
        /// </summary>
        public string Status
        {
            // Holds the last message set by the reset action.
            get
            {
                // Starts as the empty string set in the constructor.
                return this.status;
            }

            // Written only by the reset action's error path.
            set
            {
                // Property change is raised only when the value differs.
                this.RaiseAndSetIfChanged(ref this.status, value);
                // Called outside the change check, so subscribers receive every assignment,
                // including a repeated message.
                this.StatusChanged?.Invoke(value);
            }
        }
        #endregion
    }
}
