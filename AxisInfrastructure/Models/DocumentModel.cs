/*
 * Holds one document issued on a stored operation, together with the operation header it was
 * issued on. The first constructor fills defaults from the operation (tax date from the
 * operation's day, recipient from the partner's principal) and leaves the document unissued. The
 * second then copies a stored document over those defaults through UpdateDocumentData, which marks
 * it issued. Client, amount and operation number are read from Source each time they are asked
 * for. Number, dates and deal data change only through the Update methods, while note and source
 * document fields have public setters. Every change raises a property notification, including the
 * derived date string and printed number.
 */
using System;
using System.Globalization;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Settings;
using Infrastructure.Models.BaseModels;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A document (invoice, proforma invoice, debit or credit note) issued on a stored operation:
    /// the operation gives the client and the amount, the document its number, dates and deal data.
    /// </summary>
    public class DocumentModel : BaseModel, IAxisDocument
    {
        /// <summary>
        /// Gives the date and price formats; when null, the short date pattern "d" and "0.00" are
        /// used instead.
        /// </summary>
        private readonly ISettingsService settingsService;
        private string documentNumber;
        private DateTime documentDate;
        private DateTime taxDate;
        private string dealPlace;
        private string dealDescription;
        private string recipientName;
        private string creatorName;
        private string note;
        private string sourceDocumentNumber;
        private DateTime sourceDocumentDate;
        private bool isDocumentIssued;

        /// <summary>
        /// Initializes a new (not yet issued) document on an operation, dated today.
        /// </summary>
        public DocumentModel(ISettingsService settingsService, IBaseOperationHeader operationHeader, EDocumentTypes documentType)
        {
            this.settingsService = settingsService;
            Source = operationHeader;
            DocumentType = documentType;
            documentNumber = string.Empty;
            documentDate = DateTime.Today;
            // Only the calendar day of the operation is kept, so an operation at 14:30 gives a tax
            // date at midnight of that day; without an operation it is today.
            taxDate = operationHeader?.Date.Date ?? DateTime.Today;
            dealPlace = string.Empty;
            dealDescription = string.Empty;
            // Without an operation or partner the recipient starts empty.
            recipientName = operationHeader?.Partner?.Principal ?? string.Empty;
            creatorName = string.Empty;
            note = string.Empty;
            sourceDocumentNumber = string.Empty;
            // DateTime.MinValue stands until a source document date is set or copied in.
            sourceDocumentDate = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a document already issued (stored) on an operation.
        /// </summary>
        public DocumentModel(ISettingsService settingsService, IBaseOperationHeader operationHeader, EDocumentTypes documentType, IBaseDocument document)
            : this(settingsService, operationHeader, documentType)
        {
            // Runs after the chained constructor, so the stored document's values overwrite the
            // defaults taken from the operation; the document must not be null, as its members are
            // read directly.
            UpdateDocumentData(document);
            isDocumentIssued = true;
        }

        #region Properties

        /// <summary>Gets the operation the document is issued on.</summary>
        public IBaseOperationHeader Source { get; }

        public EDocumentTypes DocumentType { get; }

        /// <summary>
        /// Only UpdateDocumentData sets this to true; nothing here sets it back to false.
        /// </summary>
        public bool IsDocumentIssued { get => isDocumentIssued; private set => this.RaiseAndSetIfChanged(ref isDocumentIssued, value); }

        private bool isDetailsVisible;

        /// <inheritdoc/>
        public bool IsDetailsVisible { get => isDetailsVisible; set => this.RaiseAndSetIfChanged(ref isDetailsVisible, value); }

        /// <summary>
        /// Set only through UpdateDocumentNumber, which also notifies InterimDocumentNumber.
        /// </summary>
        public string DocumentNumber { get => documentNumber; private set => this.RaiseAndSetIfChanged(ref documentNumber, value); }

        public DateTime DocumentDate
        {
            get => documentDate;
            private set
            {
                // DocumentDateString is derived from this field, so its change is raised after the
                // new date is stored.
                this.RaiseAndSetIfChanged(ref documentDate, value);
                this.RaisePropertyChanged(nameof(DocumentDateString));
            }
        }

        /// <summary>
        /// Empty until the document is issued, so a new document shows no date even though
        /// documentDate holds today.
        /// </summary>
        public string DocumentDateString => !IsDocumentIssued ? string.Empty : documentDate.ToString(settingsService?.DateFormat ?? "d", CultureInfo.CurrentCulture);

        public DateTime TaxDate { get => taxDate; private set => this.RaiseAndSetIfChanged(ref taxDate, value); }

        public string DealPlace { get => dealPlace; private set => this.RaiseAndSetIfChanged(ref dealPlace, value); }

        public string DealDescription { get => dealDescription; private set => this.RaiseAndSetIfChanged(ref dealDescription, value); }

        public string RecipientName { get => recipientName; private set => this.RaiseAndSetIfChanged(ref recipientName, value); }

        public string CreatorName { get => creatorName; private set => this.RaiseAndSetIfChanged(ref creatorName, value); }

        /// <summary>
        /// Note and the source document fields have public setters and are edited directly, unlike
        /// the fields above.
        /// </summary>
        public string Note { get => note; set => this.RaiseAndSetIfChanged(ref note, value); }

        public string SourceDocumentNumber { get => sourceDocumentNumber; set => this.RaiseAndSetIfChanged(ref sourceDocumentNumber, value); }

        public DateTime SourceDocumentDate { get => sourceDocumentDate; set => this.RaiseAndSetIfChanged(ref sourceDocumentDate, value); }

        /// <summary>
        /// Falls back to 0 when there is no operation.
        /// </summary>
        public long OperationNumber => Source?.Acct ?? 0;

        public DateTime OperationDate => Source?.Date ?? DateTime.MinValue;

        /// <summary>
        /// The client fields read the operation's partner each time and are empty when the
        /// operation or partner is missing.
        /// </summary>
        public string ClientName => Source?.Partner?.Name ?? string.Empty;

        public string ClientCity => Source?.Partner?.City ?? string.Empty;

        public string ClientAddress => Source?.Partner?.Address ?? string.Empty;

        public string ClientPhone => Source?.Partner?.Phone ?? string.Empty;

        /// <summary>
        /// Formats the operation amount; for example 12.5 with the default "0.00" gives "12.50",
        /// written with the current culture's decimal separator.
        /// </summary>
        public string Amount => (Source?.Amount ?? 0M).ToString(settingsService?.PriceFormat ?? "0.00", CultureInfo.CurrentCulture);

        /// <summary>Gets the number as printed: ten digits, zero-padded.</summary>
        public string InterimDocumentNumber => long.TryParse(documentNumber, out long number) ? number.ToString("0000000000") : documentNumber;

        #endregion

        public void UpdateDocumentNumber(string docNumber)
        {
            DocumentNumber = docNumber ?? string.Empty;
            // InterimDocumentNumber is computed from the number, e.g. "42" prints as "0000000042",
            // while a non-numeric number prints as it is.
            this.RaisePropertyChanged(nameof(InterimDocumentNumber));
        }

        public void UpdateDocumentDate(DateTime date) => DocumentDate = date;

        public void UpdateTaxDate(DateTime date) => TaxDate = date;

        public void UpdateDealPlace(string place) => DealPlace = place ?? string.Empty;

        public void UpdateDealDescription(string description) => DealDescription = description ?? string.Empty;

        public void UpdateRecipientName(string recipient) => RecipientName = recipient ?? string.Empty;

        public void UpdateCreatorName(string drafter) => CreatorName = drafter ?? string.Empty;

        /// <summary>Takes the number, dates and deal data of a stored document; the document counts as issued.</summary>
        public void UpdateDocumentData(IBaseDocument document)
        {
            // Goes through UpdateDocumentNumber so the printed number is notified too; a null
            // number becomes empty.
            UpdateDocumentNumber(document.DocumentNumber);
            DocumentDate = document.DocumentDate;
            TaxDate = document.TaxDate;
            DealPlace = document.DealPlace ?? string.Empty;
            DealDescription = document.DealDescription ?? string.Empty;
            RecipientName = document.RecipientName ?? string.Empty;
            CreatorName = document.CreatorName ?? string.Empty;
            Note = document.Note ?? string.Empty;
            SourceDocumentNumber = document.SourceDocumentNumber ?? string.Empty;
            SourceDocumentDate = document.SourceDocumentDate;
            IsDocumentIssued = true;
            // DocumentDate was set while the document could still be unissued, when the date
            // string was empty, so the string is raised again now that it is issued.
            this.RaisePropertyChanged(nameof(DocumentDateString));
        }
    }
}
