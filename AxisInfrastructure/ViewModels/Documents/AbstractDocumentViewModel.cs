/*
 * Lists the sales of a period with the document issued on each, fills an editor from the chosen
 * sale's document or with defaults for a new one, and issues and previews that document.
 * RefreshAsync builds the private documents list from the operation headers and the stored
 * documents of the screen's type. ApplyFilter then copies the entries matching the search text
 * into FilteredOperations, which is what the screen binds to. Setting SelectedItem runs
 * FillEditorAsync. PrintCommand first stores a new document through SaveDocumentAsync, whose
 * linked rule stages end in a stage that copies the editor's fields into the model and stores it,
 * and only then opens the print view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels.PrintForms;
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Commands.Common;
using Infrastructure.Rules.Document;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.ViewModels.Documents
{
    /// <summary>
    /// Base of the document screens (invoices; proforma invoices, debit and credit notes): the stored
    /// sales of a period (for debit and credit notes only the invoiced ones, each note against its invoice)
    /// with the document issued on each (if any), searchable; the editor of the
    /// chosen one; issuing a document (number and date checked, then stored) and its print preview.
    /// </summary>
    /// <typeparam name="SG">Serialization groups of the program.</typeparam>
    public abstract class AbstractDocumentViewModel<SG> : ViewModelBase where SG : Enum
    {
        /// <summary>
        /// Decides which stored documents count as issued, which number sequence a new document
        /// continues, and which validation messages this screen shows.
        /// </summary>
        protected readonly EDocumentTypes documentType;
        /// <summary>
        /// Operations of this type are listed alongside sales, since RefreshAsync keeps headers
        /// whose type is either Sale or this one.
        /// </summary>
        protected readonly EOperTypes operType;
        protected readonly IOperationHeaderRepository operationHeaderRepository;
        protected readonly IDocumentsRepository documentsRepository;
        protected readonly IDocumentService documentService;
        protected readonly IPrintService printService;
        protected readonly IDialogBoxService dialogBoxService;
        protected readonly ISerializationService<SG, ESerializationKeys> printViewSerializationService;
        protected readonly SG initPrintViewSerializationServiceKey;

        /// <summary>
        /// Every entry built by the last refresh, before the search text is applied;
        /// FilteredOperations is always rebuilt from this list.
        /// </summary>
        private readonly List<IAxisDocument> documents = new();
        private IAxisDocument selectedItem;
        private string filterString = string.Empty;
        private string documentNumber = string.Empty;
        private DateTime? documentDate;
        private DateTime? dealDateTime;
        private string documentDrafter = string.Empty;
        private string documentReceiver = string.Empty;
        private string dealPlace = string.Empty;
        private string documentDescription = string.Empty;
        private string documentNote = string.Empty;
        private bool documentExist;

        protected AbstractDocumentViewModel(EDocumentTypes documentType, EOperTypes operType, ISettingsService settingsService, ILoggerService loggerService,
            IValidationService validationService, ITranslationService translationService, IEventsAggregator eventsAggregator,
            ISerializationService<SG, ESerializationKeys> serializationService, SG initSerializationServiceKey,
            IOperationHeaderRepository operationHeaderRepository, IDocumentsRepository documentsRepository, IDocumentService documentService,
            IPrintService printService, IDialogBoxService dialogBoxService, ISerializationService<SG, ESerializationKeys> printViewSerializationService,
            SG initPrintViewSerializationServiceKey)
            : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.documentType = documentType;
            this.operType = operType;
            this.operationHeaderRepository = operationHeaderRepository;
            this.documentsRepository = documentsRepository;
            this.documentService = documentService;
            this.printService = printService;
            this.dialogBoxService = dialogBoxService;
            this.printViewSerializationService = printViewSerializationService;
            this.initPrintViewSerializationServiceKey = initPrintViewSerializationServiceKey;
            SerializationService = serializationService;
            // The layouts are initialised only when a serialization service is given.
            serializationService?.InitSerializationData(initSerializationServiceKey);

            DateFilter = new DateFilterModel();
            // Only a change of either end of the period reloads the list; other property changes
            // of the filter are ignored.
            DateFilter.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName is nameof(DateFilterModel.DateFrom) or nameof(DateFilterModel.DateTo))
                {
                    // Not awaited: the reload runs on its own, and RefreshAsync logs its own
                    // errors.
                    _ = RefreshAsync();
                }
            };

            RefreshItemsListCommand = ReactiveCommand.CreateFromTask(RefreshAsync);
            PrintCommand = ReactiveCommand.CreateFromTask(PrintAsync);
            ShowDetailsCommand = ReactiveCommand.Create<IAxisDocument>(document =>
            {
                if (document is not null)
                {
                    document.IsDetailsVisible = !document.IsDetailsVisible;
                }
            });
            // The first load starts here without waiting, so the list fills once the repositories
            // answer.
            _ = RefreshAsync();
        }

        #region Properties

        /// <summary>Gets the layouts of the screen.</summary>
        public ISerializationService<SG, ESerializationKeys> SerializationService { get; }

        /// <summary>Gets the period of the listed sales.</summary>
        public DateFilterModel DateFilter { get; }

        /// <summary>Gets or sets the search text (client, operation number or document number).</summary>
        public string FilterString
        {
            get => filterString;
            set
            {
                // Null becomes empty text, so ApplyFilter never tests a null search string.
                this.RaiseAndSetIfChanged(ref filterString, value ?? string.Empty);
                // Runs on every set, even when the text did not change.
                ApplyFilter();
            }
        }

        /// <summary>Gets the listed sales with their documents.</summary>
        public ObservableCollection<IAxisDocument> FilteredOperations { get; } = new();

        /// <summary>Gets or sets the chosen sale; its document (or a new one) goes to the editor.</summary>
        public IAxisDocument SelectedItem
        {
            get => selectedItem;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedItem, value);
                // Not awaited; for a new document the editor waits for the last stored number, so
                // its fields can arrive shortly after the selection.
                _ = FillEditorAsync(value);
            }
        }

        /// <summary>
        /// The text fields turn null into empty text, while the dates stay nullable;
        /// SaveDocumentAsync uses today for a null DocumentDate and the document date for a null
        /// DealDateTime.
        /// </summary>
        public string DocumentNumber { get => documentNumber; set => this.RaiseAndSetIfChanged(ref documentNumber, value ?? string.Empty); }
        public DateTime? DocumentDate { get => documentDate; set => this.RaiseAndSetIfChanged(ref documentDate, value); }
        public DateTime? DealDateTime { get => dealDateTime; set => this.RaiseAndSetIfChanged(ref dealDateTime, value); }
        public string DocumentDrafter { get => documentDrafter; set => this.RaiseAndSetIfChanged(ref documentDrafter, value ?? string.Empty); }
        public string DocumentReceiver { get => documentReceiver; set => this.RaiseAndSetIfChanged(ref documentReceiver, value ?? string.Empty); }
        public string DealPlace { get => dealPlace; set => this.RaiseAndSetIfChanged(ref dealPlace, value ?? string.Empty); }
        public string DocumentDescription { get => documentDescription; set => this.RaiseAndSetIfChanged(ref documentDescription, value ?? string.Empty); }
        public string DocumentNote { get => documentNote; set => this.RaiseAndSetIfChanged(ref documentNote, value ?? string.Empty); }

        /// <summary>Gets a value indicating whether the chosen sale's document is already issued (then it is read-only).</summary>
        public bool DocumentExist { get => documentExist; private set => this.RaiseAndSetIfChanged(ref documentExist, value); }

        /// <summary>
        /// These read through the chosen sale's partner and give empty text with no selection or no
        /// partner; having no setters, they are announced by FillEditorAsync.
        /// </summary>
        public string CustomerTaxNumber => Customer?.TaxNumber ?? string.Empty;
        public string CustomerVATNumber => Customer?.VATNumber ?? string.Empty;
        public string CustomerName => Customer?.Name ?? string.Empty;
        public string CustomerPrincipal => Customer?.Principal ?? string.Empty;
        public string CustomerCity => Customer?.City ?? string.Empty;
        public string CustomerAddress => Customer?.Address ?? string.Empty;
        public string CustomerPhone => Customer?.Phone ?? string.Empty;

        /// <summary>Gets the command that reads the sales of the period again.</summary>
        public ReactiveCommand<Unit, Unit> RefreshItemsListCommand { get; }

        /// <summary>Gets the command that issues the document (when not yet issued) and shows its print preview.</summary>
        public ReactiveCommand<Unit, Unit> PrintCommand { get; }

        /// <summary>Gets the command that shows or hides the lines of a listed sale.</summary>
        public ReactiveCommand<IAxisDocument, Unit> ShowDetailsCommand { get; }

        /// <summary>
        /// Only a DocumentModel exposes its source operation; any other IAxisDocument gives no
        /// customer.
        /// </summary>
        private IBasePartner Customer => (selectedItem as DocumentModel)?.Source?.Partner;

        #endregion

        /// <summary>Reads the sales of the period and the documents issued on them.</summary>
        public async Task RefreshAsync()
        {
            try
            {
                // A null answer becomes an empty list, so the screen shows no sales rather than
                // failing.
                IList<IBaseOperationHeader> operations = await operationHeaderRepository.GetOperationsAsync(DateFilter.DateFrom, DateFilter.DateTo, 0, 0)
                    ?? new List<IBaseOperationHeader>();
                // Maps an operation id to the stored document of the given type issued on it;
                // documents whose source is not found are skipped, and when two share a source the
                // one read last wins.
                async Task<Dictionary<int, IBaseDocument>> IssuedAsync(EDocumentTypes type)
                {
                    Dictionary<int, IBaseDocument> found = new();
                    // The whole date range is read, so an issued document is matched whatever its
                    // own date.
                    foreach (IBaseDocument stored in await documentsRepository.GetDocumentsAsync(type, DateTime.MinValue, DateTime.MaxValue)
                        ?? new List<IBaseDocument>())
                    {
                        // One source lookup per stored document of the type.
                        IBaseOperationHeader source = await documentsRepository.GetDocumentSourceAsync(type, stored.DocumentNumber);
                        if (source is not null)
                        {
                            found[source.Id] = stored;
                        }
                    }

                    return found;
                }

                Dictionary<int, IBaseDocument> issued = await IssuedAsync(documentType);

                // Debit and credit notes are issued against an invoice: only invoiced sales are listed and a new note names its invoice.
                bool againstInvoice = documentType is EDocumentTypes.DebitNote or EDocumentTypes.CreditNote;
                // For invoices and proformas this map stays null and is never read, since
                // againstInvoice guards its use.
                Dictionary<int, IBaseDocument> invoices = againstInvoice ? await IssuedAsync(EDocumentTypes.Invoice) : null;

                // Cleared only after every read has finished, so an exception earlier leaves the
                // previous list in place.
                documents.Clear();
                foreach (IBaseOperationHeader operation in operations.Where(o => o.OperType == EOperTypes.Sale || o.OperType == operType))
                {
                    IBaseDocument invoice = null;
                    // For example, for a credit note, sale 7 with no invoice is not listed, while
                    // sale 8 invoiced as number 120 is listed and a new note on it gets
                    // SourceDocumentNumber "120".
                    if (againstInvoice && !invoices.TryGetValue(operation.Id, out invoice))
                    {
                        continue;
                    }

                    // An issued document is wrapped as stored; a new one names its invoice, or
                    // gets empty text and DateTime.MinValue when there is none, as for invoices
                    // and proformas.
                    documents.Add(issued.TryGetValue(operation.Id, out IBaseDocument document)
                        ? new DocumentModel(settingsService, operation, documentType, document)
                        : new DocumentModel(settingsService, operation, documentType)
                        {
                            SourceDocumentNumber = invoice?.DocumentNumber ?? string.Empty,
                            SourceDocumentDate = invoice?.DocumentDate ?? DateTime.MinValue
                        });
                }

                // Reapplies the current search text, so a refresh keeps the user's filter.
                ApplyFilter();
            }
            catch (Exception exception)
            {
                // Errors are logged and not rethrown, so the refresh command completes normally.
                loggerService.RegisterError(this, exception, nameof(RefreshAsync));
            }
        }

        /// <summary>
        /// Issues the chosen sale's document with the editor's data: the number must be a positive
        /// number not used by another document of this type, the date not before the sale's.
        /// </summary>
        /// <returns>Whether the document was stored.</returns>
        public async Task<bool> SaveDocumentAsync()
        {
            // Returns false with no DocumentModel chosen or with its document already issued, so
            // an issued document is never stored twice.
            if (selectedItem is not DocumentModel document || document.IsDocumentIssued)
            {
                return false;
            }

            // Taken once, so the date stage checks the same date that is then stored.
            DateTime date = DocumentDate ?? DateTime.Today;
            // Set only inside the last stage, after the rule stages linked before it.
            bool saved = false;
            // Stages run in the order they are linked: number format, then uniqueness among this
            // document type, then the date against the sale's date, and the storing stage last.
            IStage chain = new DocumentNumberIsValid(translationService, eventsAggregator, DocumentNumber, documentType);
            chain.SetNext(new DocumentNumberIsNotDuplicated(documentsRepository, translationService, eventsAggregator, DocumentNumber, documentType))
                 .SetNext(new DocumentDateIsValid(document.OperationDate, date, documentType, translationService, eventsAggregator))
                 .SetNext(new PrepareView(async _ =>
                 {
                     document.UpdateDocumentNumber(DocumentNumber);
                     document.UpdateDocumentDate(date);
                     // The tax date falls back to the document date when the editor has none.
                     document.UpdateTaxDate(DealDateTime ?? date);
                     document.UpdateDealPlace(DealPlace);
                     document.UpdateDealDescription(DocumentDescription);
                     document.UpdateRecipientName(DocumentReceiver);
                     document.UpdateCreatorName(DocumentDrafter);
                     document.Note = DocumentNote;
                     // A positive result from the repository counts as stored; only then is the
                     // model refreshed and saved set.
                     if (await documentsRepository.AddDocumentAsync(document, document.Source.Id) > 0)
                     {
                         document.UpdateDocumentData(document);
                         saved = true;
                     }
                 }));
            // The rules' messages are shown by the screen that checks its document, not by every open one.
            eventsAggregator.AddCallBack<DocumentValidationErrorEventArgs>(DocumentValidationError);
            await chain.Invoke(true);
            // Removed right after the chain, so later validation events of other screens never
            // reach this one.
            eventsAggregator.RemoveCallBack<DocumentValidationErrorEventArgs>(DocumentValidationError);
            // Read back from the model, so a stored document turns the editor read-only.
            DocumentExist = document.IsDocumentIssued;
            return saved;
        }

        private async Task PrintAsync()
        {
            if (selectedItem is not DocumentModel document)
            {
                return;
            }

            // A new document must be stored first and a failed save opens no preview; an issued
            // one goes straight to the preview.
            if (!document.IsDocumentIssued && !await SaveDocumentAsync())
            {
                return;
            }

            try
            {
                PrintDocumentViewModel<SG> printViewModel = new(documentService, settingsService, printService, printViewSerializationService,
                    initPrintViewSerializationServiceKey, dialogBoxService, eventsAggregator, translationService, validationService, document,
                    document.Source, Title);
                // Closing the preview clears PrintView, which takes it off the screen.
                printViewModel.ViewClosingEvent += () => PrintView = null;
                PrintView = new AvaloniaControls11.Controls.PrintForm.PrintView(printViewModel);
            }
            catch (Exception exception)
            {
                loggerService.RegisterError(this, exception, nameof(PrintAsync));
            }
        }

        private async Task FillEditorAsync(IAxisDocument document)
        {
            // Set before any await so the read-only state follows the selection at once; a null
            // selection leaves the editor fields as they were.
            DocumentExist = document?.IsDocumentIssued ?? false;
            if (document is null)
            {
                return;
            }

            if (document.IsDocumentIssued)
            {
                DocumentNumber = document.DocumentNumber;
                DocumentDate = document.DocumentDate;
                DealDateTime = document.TaxDate;
                DocumentDrafter = document.CreatorName;
                DocumentReceiver = document.RecipientName;
                DealPlace = document.DealPlace;
                DocumentDescription = document.DealDescription;
                DocumentNote = document.Note;
            }
            else
            {
                // The next number is the last stored number of this type plus one, e.g. 41 gives
                // "42"; the user may change it, and the duplicate rule checks it on saving.
                DocumentNumber = (await documentsRepository.GetLastDocumentNumberAsync(documentType) + 1).ToString();
                DocumentDate = DateTime.Today;
                DealDateTime = document.OperationDate.Date;
                DocumentReceiver = document.RecipientName;
                // Drafter and place default to the company principal and city from the app
                // settings; a missing key or null value gives empty text.
                DocumentDrafter = settingsService.AppSettings.TryGetValue(ESettingKeys.COMPANY_PRINCIPAL, out var director) ? director.Value ?? string.Empty : string.Empty;
                DealPlace = settingsService.AppSettings.TryGetValue(ESettingKeys.COMPANY_CITY, out var city) ? city.Value ?? string.Empty : string.Empty;
                DocumentDescription = string.Empty;
                DocumentNote = string.Empty;
            }

            // The customer properties have no backing fields, so their change is announced here
            // for the new selection.
            foreach (string name in new[] { nameof(CustomerTaxNumber), nameof(CustomerVATNumber), nameof(CustomerName), nameof(CustomerPrincipal),
                nameof(CustomerCity), nameof(CustomerAddress), nameof(CustomerPhone) })
            {
                this.RaisePropertyChanged(name);
            }
        }

        private void ApplyFilter()
        {
            FilteredOperations.Clear();
            // The client name is matched ignoring case, while operation and document numbers are
            // matched as plain substrings, e.g. "12" matches operation 312 and document "1205".
            foreach (IAxisDocument document in documents.Where(d => string.IsNullOrEmpty(filterString)
                || d.ClientName.Contains(filterString, StringComparison.CurrentCultureIgnoreCase)
                || d.OperationNumber.ToString().Contains(filterString)
                || (d.DocumentNumber ?? string.Empty).Contains(filterString)))
            {
                FilteredOperations.Add(document);
            }
        }

        private async void DocumentValidationError(DocumentValidationErrorEventArgs args)
        {
            // Only errors of this screen's document type open a dialog.
            if (args.DocumentType == documentType)
            {
                await dialogBoxService.ShowOkDialogAsync(args.Message, translationService.LocalizeInterface("strAttention"), EDialogBoxIcons.Warning);
            }
        }
    }
}
