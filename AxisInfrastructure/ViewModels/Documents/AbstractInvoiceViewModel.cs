/*
 * Serves as the shared base for invoice view models. It pins the document type to invoice and the
 * operation type to outcome, then forwards every injected service to the document base class
 * unchanged. It also sets the form title key. Subclasses supply only the SG key enum and the
 * concrete services.
 */
using System;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using AxisInfrastructure.Enums;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.ViewModels.Documents
{
    /// <summary>
    /// Представляет инвойс (накладную)
    /// </summary>
    public abstract class AbstractInvoiceViewModel<SG> : AbstractDocumentViewModel<SG> where SG : Enum
    {
        #region Конструкторы

        /// <summary>
        /// Forwards every argument to the base in the same order, putting the fixed invoice and
        /// outcome types first, so a subclass cannot choose another document or operation type
        /// here. Two serialization services arrive, each paired with its own SG start key, one of
        /// them for the print view.
        /// </summary>
        public AbstractInvoiceViewModel(ISettingsService settingsService, ILoggerService loggerService,
            IValidationService validationService, ITranslationService translationService,
            IEventsAggregator eventsAggregator, ISerializationService<SG, ESerializationKeys> serializationService,
            SG initSerializationServiceKey, IOperationHeaderRepository operationHeaderRepository,
            IDocumentsRepository documentsRepository, IDocumentService documentService, IPrintService printService,
            IDialogBoxService dialogBoxService, ISerializationService<SG, ESerializationKeys> printViewSerializationService,
            SG initPrintViewSerializationServiceKey)
            : base(EDocumentTypes.dtInvoice, EOperTypes.otOutcome,
                   settingsService, loggerService, validationService, translationService, eventsAggregator,
                   serializationService, initSerializationServiceKey,
                   operationHeaderRepository, documentsRepository, documentService, printService,
                   dialogBoxService, printViewSerializationService, initPrintViewSerializationServiceKey)
        {
            // Устанавливаем заголовок формы (из ресурсов)
            Title = "strInvoice";
        }

        #endregion
    }
}
