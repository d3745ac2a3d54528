/*
 * Fills the shared document service from an issued document and the operation it was issued on,
 * then asks it for the layout that matches the document's type. Generate sets, in turn, the
 * customer, the description (title, payment, total), the lines table and the VAT records, and only
 * then calls a Generate method of the document service with the chosen version. The constructor
 * stores its three inputs before calling Refresh, so whatever Refresh triggers already finds them
 * set.
 */
using System;
using System.Linq;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Services.Document;
using Telbebex.CommonLibrary.Enums;
using DocVersions = BuildingBlocks.Enums.EDocumentVersionsPrinting;

namespace AxisInfrastructure.ViewModels.PrintForms
{
    /// <summary>
    /// Preview of an issued document (invoice, proforma invoice, debit or credit note): the
    /// lines and customer of the operation it was issued on, with the document's number, dates
    /// and deal data; original and copies can be chosen.
    /// </summary>
    public class PrintDocumentViewModel<SG> : AbstractPrintFormViewModel<SG> where SG : Enum
    {
        private readonly IBaseDocument document;
        private readonly IBaseOperationHeader operation;
        private readonly string titleKey;

        public PrintDocumentViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService,
            IBaseDocument document, IBaseOperationHeader operation, string titleKey)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, true)
        {
            this.document = document;
            this.operation = operation;
            this.titleKey = titleKey;
            Refresh();
        }

        protected override bool Generate(DocVersions version)
        {
            documentService.CustomerData = operation.Partner;
            // The total is the sum of the operation's detail amounts when Details is not null,
            // otherwise the operation's own Amount: details of 10.00 and 5.50 give 15.50, null
            // details give Amount, and an empty details list gives 0, not Amount. The authenticity
            // passed here is always Original.
            documentService.DocumentDescription = new DocumentDescriptionModel(document, EDocumentAuthenticities.Original,
                translationService.LocalizeDocument(titleKey), operation.PaymentType, string.Empty, operation.Details?.Sum(d => d.Amount) ?? operation.Amount,
                settingsService);
            documentService.ItemsData = CreateLinesTable(operation.Details);
            AddVATRecords(operation.Details);
            // The layout is chosen by document type; every type other than debit note, credit note
            // and proforma invoice, the invoice included, gets the invoice layout.
            return document.DocumentType switch
            {
                EDocumentTypes.DebitNote => documentService.GenerateDebitNote(version),
                EDocumentTypes.CreditNote => documentService.GenerateCreditNote(version),
                EDocumentTypes.ProformaInvoice => documentService.GenerateProformInvoice(version),
                _ => documentService.GenerateInvoice(version),
            };
        }
    }
}
