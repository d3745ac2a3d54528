/*
 * Holds the descriptive data of a document (type, number, dates, payment, deal details, people and
 * sum) and turns it into a PDFDocumentDecriptionModel for PDF output. Values come in through the
 * full constructor or through the shorter one that reads most of them from an IBaseDocument. After
 * construction only the authenticity can change, through SetDocumentAuthenticity. ParseTo builds
 * each PDF record by pairing a localized label from DocumentsHelper with a value formatted through
 * the settings service's formats, country and first state language, and it throws for any other
 * target type.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.Settings;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.PDFCreator.Models;
using System;

namespace Infrastructure.Services.Document
{
    /// <summary>
    ///Овият обект съдържа нужната информация за описанието на документа.
    /// </summary>
    public class DocumentDescriptionModel : IDocumentModel
    {
        /// <summary>
        /// Stores every value exactly as given, with no validation; receivedBy becomes
        /// RecipientName and createdBy becomes CreatorName, and Source is not assigned here, so it
        /// stays null.
        /// </summary>
        public DocumentDescriptionModel(
            EDocumentTypes documentType,
            string documentNumber,
            DateTime documentDate,
            EDocumentAuthenticities documentAuthenticity,
            string documentDescription,
            string sourceDocumentNumber,
            DateTime sourceDocumentDate,
            EPaymentTypes paymentType,
            string dealReason,
            DateTime taxDate,
            string dealPlace,
            string dealDescription,
            string note,
            string receivedBy,
            string createdBy,
            decimal documentSum,
            ISettingsService visualSettingsService)
        {
            // Kept only for ParseTo and GetDocumentName, which dereference it, so a null service
            // fails there rather than in the constructor.
            this.visualSettingsService = visualSettingsService;

            DocumentType = documentType;
            DocumentDescription = documentDescription;
            DocumentNumber = documentNumber;
            DocumentDate = documentDate;
            DocumentAuthenticity = documentAuthenticity;
            SourceDocumentNumber = sourceDocumentNumber;
            SourceDocumentDate = sourceDocumentDate;
            PaymentType = paymentType;
            DealReason = dealReason;
            TaxDate = taxDate;
            DealPlace = dealPlace;
            DealDescription = dealDescription;
            Note = note;
            RecipientName = receivedBy;
            CreatorName = createdBy;
            DocumentSum = documentSum;
        }

        /// <summary>
        /// Copies type, number, dates, deal fields, note and both names from baseDocument, while
        /// the caller supplies authenticity, description, payment type, reason and sum;
        /// baseDocument is read in the chained call, so it must not be null.
        /// </summary>
        public DocumentDescriptionModel(
            IBaseDocument baseDocument,
            EDocumentAuthenticities documentAuthenticity,
            string documentDescription,
            EPaymentTypes paymentType,
            string dealReason,
            decimal documentSum,
            ISettingsService visualSettingsService)
            : this (
                  baseDocument.DocumentType,
                  baseDocument.DocumentNumber,
                  baseDocument.DocumentDate,
                  documentAuthenticity,
                  documentDescription,
                  baseDocument.SourceDocumentNumber,
                  baseDocument.SourceDocumentDate,
                  paymentType,
                  dealReason,
                  baseDocument.TaxDate,
                  baseDocument.DealPlace,
                  baseDocument.DealDescription,
                  baseDocument.Note,
                  baseDocument.RecipientName,
                  baseDocument.CreatorName,
                  documentSum,
                  visualSettingsService)
        {
            // This path also attaches no operation header, so Source is null whichever constructor
            // is used.
            Source = null;
        }

        /// <inheritdoc />
        public IBaseOperationHeader Source { get; private set; }

        /// <inheritdoc />
        public EDocumentTypes DocumentType { get; private set; }

        /// <inheritdoc />
        public string DocumentNumber { get; private set; }

        /// <inheritdoc />
        public DateTime DocumentDate { get; private set; }

        /// <inheritdoc />
        public EDocumentAuthenticities DocumentAuthenticity { get; private set; }

        /// <inheritdoc />
        public string DocumentDescription { get; private set; }

        /// <inheritdoc />
        public string Note { get; private set; }

        /// <inheritdoc />
        public string SourceDocumentNumber { get; private set; }

        /// <inheritdoc />
        public DateTime SourceDocumentDate { get; private set; }

        /// <inheritdoc />
        public EPaymentTypes PaymentType { get; private set; }

        /// <inheritdoc />
        public string DealReason { get; private set; }

        /// <inheritdoc />
        public DateTime TaxDate { get; private set; }

        /// <inheritdoc />
        public string DealPlace { get; private set; }

        /// <inheritdoc />
        public string DealDescription { get; private set; }

        /// <inheritdoc />
        public string RecipientName { get; private set; }

        /// <inheritdoc />
        public string CreatorName { get; private set; }

        /// <inheritdoc />
        public decimal DocumentSum { get; private set; }

        /// <summary>
        /// Lets the caller change the authenticity after construction; it is read again on every
        /// ParseTo call.
        /// </summary>
        public void SetDocumentAuthenticity(EDocumentAuthenticities authenticity)
        {
            DocumentAuthenticity = authenticity;
        }

        public T ParseTo<T>()
        {
            var tType = typeof(T);
            // Only the PDF description model is supported; every other T reaches the throw at the
            // end.
            if (tType != null && tType == typeof(PDFDocumentDecriptionModel))
            {
                var document = new PDFDocumentDecriptionModel();

                document.DocumentName = GetDocumentName();

                document.DocumentDescription = DocumentDescription;

                // A number made only of digits is parsed and reformatted with AcctFormat, e.g.
                // "0000123" becomes 123 and is then formatted. Text that fails the parse, such as
                // "A-12", "-5", an empty string or a value beyond the ulong range, is printed
                // unchanged.
                document.DocumentNumber = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strNumber"), ulong.TryParse(DocumentNumber, out ulong documentNumber)
                    ? documentNumber.ToString(visualSettingsService.AcctFormat)
                    : DocumentNumber);

                document.DocumentDate = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strDate"), DocumentDate.ToString(visualSettingsService.DateFormat));

                document.DocumentAuthenticity = DocumentsHelper.GetDocumentAuthenticityString(DocumentAuthenticity);

                // The source line is built only when a source number exists. It reuses
                // DocumentDescription as its lead text, followed by the number after the № sign,
                // the lowercased localized "from" word and the source date; e.g. description
                // "Invoice" with source number "15" gives "Invoice №15 <from> <date>".
                document.SourceDocumentDescription = string.IsNullOrEmpty(SourceDocumentNumber)
                   ? string.Empty
                   : $"{DocumentDescription} №{SourceDocumentNumber} {DocumentsHelper.TranslationService.LocalizeInterface("strFrom_DocumentIssued").ToLower()} {SourceDocumentDate.ToString(visualSettingsService.DateFormat)}";

                // For EPaymentTypes.OTHER both the label and the value are empty strings, so that
                // record carries no text.
                document.PaymentType = new PDFDocumentRecord(
                    PaymentType == EPaymentTypes.OTHER ? string.Empty : DocumentsHelper.GetDocumentLabel("strPaymentMethod"),
                    PaymentType == EPaymentTypes.OTHER ? string.Empty : PaymentType.LocalizePaymentType(DocumentsHelper.TranslationService));

                document.DealReason = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strDealReason"), DealReason);

                document.DealPlace = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strDealLocation"), DealPlace);

                document.DealDescription = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strDealDescription"), DealDescription);

                document.Note = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strNote"), Note);

                document.TaxDate = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strTaxDate"), TaxDate.ToString(visualSettingsService.DateFormat));

                // Writes the sum out in words in the country's first state language and currency,
                // then capitalizes the first letter; StateLanguages must hold at least one entry.
                document.DocumentSum = new PDFDocumentRecord(
                    DocumentsHelper.GetDocumentLabel("strInWords"),
                    visualSettingsService.Country.StateLanguages[0].MoneyByWords(DocumentSum, visualSettingsService.Country.GetCurrency()).CapitalizeFirstLetter());

                document.ReceivedBy = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strReceivedBy"), RecipientName);

                document.CreatedBy = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strIssuedBy"), CreatorName);

                // document is already of type T, so Convert.ChangeType returns it as is and the
                // cast succeeds.
                return (T)Convert.ChangeType(document, tType);
            }

            throw new NotImplementedException($"Casting to {tType} is not implemented!");
        }

        /// <summary>
        /// Any call throws NotImplementedException, so instances come only from the constructors.
        /// </summary>
        public IDocumentModel Create(object baseData)
        {
            throw new NotImplementedException();
        }

        private string GetDocumentName()
        {
            // When the first state language is Russian, the name is kept as DocumentsHelper
            // returns it; for every other language it is uppercased.
            if (visualSettingsService.Country.StateLanguages[0].EnumValue == LanguageEnums.RU) // Ако е за руската държава
            {
                return DocumentsHelper.GetDocumentName(DocumentType);
            }

            return DocumentsHelper.GetDocumentName(DocumentType).ToUpper();
        }

        /// <summary>
        /// Supplies the date and account formats and the country, whose first state language drives
        /// the sum in words and the casing of the document name.
        /// </summary>
        private readonly ISettingsService visualSettingsService;
    }
}
