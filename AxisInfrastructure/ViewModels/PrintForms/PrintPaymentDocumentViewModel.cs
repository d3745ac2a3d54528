/*
 * Holds the shared build of the previews of a saved operation and three of those previews (sale
 * receipt, delivery receipt, refund protocol). Generate sets the operation's customer, then a
 * description built from the operation and the derived members, then calls FillLines and finally
 * Layout, whose result it returns. Derived classes supply the document type, the title key and the
 * layout call, may replace FillLines and DocumentSum, and call Refresh at the end of their own
 * constructors, since this constructor does not. The refund preview hands its refund object to
 * this base as the payment object.
 */
using System;
using AxisInfrastructure.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Services.Document;
using Telbebex.CommonLibrary.Enums;
using DocVersions = BuildingBlocks.Enums.EDocumentVersionsPrinting;

namespace AxisInfrastructure.ViewModels.PrintForms
{
    /// <summary>
    /// Base of the previews of a saved operation (sale, delivery, refund, stock-taking): the
    /// operation's number and date head the document, its customer or supplier is the client.
    /// </summary>
    public abstract class PrintPaymentDocumentViewModel<SG> : AbstractPrintFormViewModel<SG> where SG : Enum
    {
        protected readonly IPaymentObject paymentObject;

        /// <summary>
        /// Refresh is left to the derived constructors, so any state they add, such as the
        /// inventory protocol's item list, is assigned before Refresh runs.
        /// </summary>
        protected PrintPaymentDocumentViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService, IPaymentObject paymentObject)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, false)
        {
            this.paymentObject = paymentObject;
        }

        /// <summary>Gets the layout of the document.</summary>
        protected abstract EDocumentTypes DocumentType { get; }

        /// <summary>Gets the localization key of the document's title.</summary>
        protected abstract string TitleKey { get; }

        /// <summary>Gets the sum of the document, printed in words: the sum of the operation's lines.</summary>
        protected virtual decimal DocumentSum => paymentObject.OrderList.Sum(line => line.Amount);

        /// <inheritdoc/>
        protected override bool Generate(DocVersions version)
        {
            // The customer may be null; the principal below then falls back to an empty string.
            documentService.CustomerData = paymentObject.Customer;
            // The operation's account number, formatted with the configured account format, heads
            // the document. The document date is the current time. The receipt date is the fiscal
            // receipt's date when there is a fiscal result and the current time otherwise. A
            // missing USN prints as empty. DocumentSum is read here, before FillLines runs.
            documentService.DocumentDescription = new DocumentDescriptionModel(DocumentType, paymentObject.Acct.ToString(settingsService.AcctFormat),
                DateTime.Now, EDocumentAuthenticities.Original, translationService.LocalizeDocument(TitleKey), paymentObject.USN ?? string.Empty,
                paymentObject.FiscalResult?.ReceiptDate ?? DateTime.Now, PaymentType, string.Empty, DateTime.Now, string.Empty,
                string.Empty, string.Empty, paymentObject.Customer?.Principal ?? string.Empty, string.Empty, DocumentSum, settingsService);
            // Lines are filled after the description and before the layout, so Layout works on
            // this build's lines.
            FillLines();
            return Layout(version);
        }

        /// <summary>
        /// Gets the payment printed on the document: one the documents have no text for (a delivery's or a
        /// stock-taking's) is printed as <see cref="EPaymentTypes.OTHER"/>, which leaves the row empty.
        /// </summary>
        private EPaymentTypes PaymentType => string.IsNullOrEmpty(paymentObject.PaymentType.GetDictionaryKey()) ? EPaymentTypes.OTHER : paymentObject.PaymentType;

        /// <summary>Fills the lines (and VAT records) of the document.</summary>
        protected virtual void FillLines()
        {
            // Both the lines table and the VAT records are built from the operation's order list.
            documentService.ItemsData = CreateLinesTable(paymentObject.OrderList);
            AddVATRecords(paymentObject.OrderList);
        }

        /// <summary>Lays the document out with its layout.</summary>
        protected abstract bool Layout(DocVersions version);
    }

    /// <summary>Preview of the stock receipt of a sale.</summary>
    public class PrintSaleStockReceiptViewModel<SG> : PrintPaymentDocumentViewModel<SG> where SG : Enum
    {
        public PrintSaleStockReceiptViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService, IPaymentObject paymentObject)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, paymentObject)
        {
            // Refresh runs once the base constructor has stored the payment object, which every
            // step of Generate reads.
            Refresh();
        }

        /// <summary>
        /// The sale receipt's type, title key and layout call must name the same document; each of
        /// the three previews in this file keeps these three members in step.
        /// </summary>
        protected override EDocumentTypes DocumentType => EDocumentTypes.SaleReceipt;

        protected override string TitleKey => "strSaleReceipt";

        protected override bool Layout(DocVersions version) => documentService.GenerateSaleReceipt(version);
    }

    /// <summary>Preview of the stock receipt of a delivery.</summary>
    public class PrintDeliveryStockReceiptViewModel<SG> : PrintPaymentDocumentViewModel<SG> where SG : Enum
    {
        public PrintDeliveryStockReceiptViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService, IPaymentObject paymentObject)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, paymentObject)
        {
            // Same pattern as the sale receipt: there is no state of its own, so Refresh can run
            // right after the base constructor.
            Refresh();
        }

        protected override EDocumentTypes DocumentType => EDocumentTypes.DeliveryReceipt;

        protected override string TitleKey => "strDeliveryReceipt";

        protected override bool Layout(DocVersions version) => documentService.GenerateDeliveryReceipt(version);
    }

    /// <summary>Preview of the protocol of a refund.</summary>
    public class PrintRefundProtocolViewModel<SG> : PrintPaymentDocumentViewModel<SG> where SG : Enum
    {
        /// <summary>
        /// Takes a refund object and passes it to the base as its payment object, so the inherited
        /// Generate reads the refund's customer, number, order list and payment type.
        /// </summary>
        public PrintRefundProtocolViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService, IRefundObject refundObject)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, refundObject)
        {
            Refresh();
        }

        protected override EDocumentTypes DocumentType => EDocumentTypes.RefundProtocol;

        protected override string TitleKey => "strRefundProtocol";

        protected override bool Layout(DocVersions version) => documentService.GenerateRefundProtocol(version);
    }
}
