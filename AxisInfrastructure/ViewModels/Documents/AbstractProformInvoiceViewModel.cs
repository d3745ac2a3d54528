/*
 * Specialises AbstractDocumentViewModel for ProForm documents. The constructor passes the ProForm
 * document type and the OutInvoice operation type to the base, together with every service,
 * repository and serialization key it receives, and then sets the title. The class is abstract, so
 * a concrete subclass still has to be derived before it can be created.
 */
using Avalonia.Controls;

using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;

using AxisInfrastructure.Enums;
using AxisInfrastructure.Extensions;

using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.EventParameters;
using Telbebex.CommonLibrary.Models;

using ReactiveUI;
using System;

namespace AxisInfrastructure.ViewModels.Documents;

/// <summary>
/// SG is passed through unchanged to the base as the key type of both serialization services: one
/// with its key for the document view, one with its key for the print view.
/// </summary>
public abstract class AbstractProformInvoiceViewModel<SG> : AbstractDocumentViewModel<SG>
    where SG : Enum
{
    // Methods

    public AbstractProformInvoiceViewModel(ISettingsService settingsService, ILoggerService loggerService, IValidationService validationService,
                                           ITranslationService translationService, IEventsAggregator eventsAggregator,
                                           ISerializationService<SG, ESerializationKeys> serializationService, SG initSerializationServiceKey,
                                           IOperationHeaderRepository operationHeaderRepository, IDocumentsRepository documentsRepository,
                                           IDocumentService documentService, IPrintService printService, IDialogBoxService dialogBoxService,
                                           ISerializationService<SG, ESerializationKeys> printViewSerializationService, SG initPrintViewSerializationServiceKey)
                                    : base (EDocumentTypes.ProForm, EOperTypes.OutInvoice, settingsService, loggerService, validationService, translationService,
                                            eventsAggregator, serializationService, initSerializationServiceKey, operationHeaderRepository, documentsRepository,
                                            documentService, printService, dialogBoxService, printViewSerializationService, initPrintViewSerializationServiceKey)
    {
        // Assigned after the base constructor has finished, so this value replaces any Title the
        // base constructor set.
        Title = "strProformInvoice";
    }
}
