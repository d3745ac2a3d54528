/*
 * Specializes the generic document view model for credit notes: it fixes the document type to
 * credit note and the operation type to sale, and passes every injected service, repository,
 * serialization service and key through unchanged. Nothing else is added beyond setting the title.
 */
using AxisInfrastructure.Enums;
using BuildingBlocks.Repositories;
using Telbebex.CommonLibrary.Enums;
using System;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.DialogBox;

namespace AxisInfrastructure.ViewModels.Documents;
/// <summary>
/// SG is the enum type whose values are the initial keys for the two serialization services,
/// constrained to Enum so any enum can be used.
/// </summary>
public abstract class AbstractCreditNoteViewModel<SG> : AbstractDocumentViewModel<SG>
    where SG : Enum
{
    public AbstractCreditNoteViewModel(
        ISettingsService settingsService,
        ILoggerService loggerService,
        IValidationService validationService,
        ITranslationService translationService,
        IEventsAggregator eventsAggregator,
        ISerializationService<SG, ESerializationKeys> serializationService,
        SG initSerializationServiceKey,
        IOperationHeaderRepository operationHeaderRepository,
        IDocumentsRepository documentsRepository,
        IDocumentService documentService,
        IPrintService printService,
        IDialogBoxService dialogBoxService,
        ISerializationService<SG, ESerializationKeys> printViewSerializationService,
        SG initPrintViewSerializationServiceKey)
        : base(
              EDocumentTypes.CreditNote,
              EOperTypes.Sale,
              settingsService,
              loggerService,
              validationService,
              translationService,
              eventsAggregator,
              serializationService,
              initSerializationServiceKey,
              operationHeaderRepository,
              documentsRepository,
              documentService,
              printService,
              dialogBoxService,
              printViewSerializationService,
              initPrintViewSerializationServiceKey)
    {
        // The title is set to the raw resource key; no call to the translation service is made
        // here.
        Title = "strCreditNote";
    }
}
