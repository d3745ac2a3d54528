/*
 * Asks the documents repository whether a document with the same number and type already exists.
 * If one does, it raises a localized duplicate-number error and returns -1. A boolean false
 * request bypasses the lookup entirely, letting the caller switch this check off through the
 * request value.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Document
{
    public class DocumentNumberIsNotDuplicated : AbstractStage
    {
        private readonly IDocumentsRepository documentsRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly string docNumber;
        private readonly EDocumentTypes documentType;

        public DocumentNumberIsNotDuplicated(IDocumentsRepository documentsRepository, ITranslationService translationService, 
            IEventsAggregator eventsAggregator, string docNumber, EDocumentTypes documentType)
        {
            this.documentsRepository = documentsRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.docNumber = docNumber;
            this.documentType = documentType;
        }

        public override async Task<object> Invoke(object request)
        {
            // Only a boxed false skips the lookup; true, null and non-boolean requests all reach
            // the repository query. Because the type is checked first, the nullable cast is a
            // plain unbox.
            if (request is bool && (bool?)request == false)
                return await base.Invoke(request);

            // The lookup is awaited on every invocation, so the number is compared against what
            // the repository holds at call time.
            if (await this.documentsRepository.IsExistDocumentNumberAsync(this.docNumber, this.documentType))
            {
                this.eventsAggregator?.InvokeCallBacks(new DocumentValidationErrorEventArgs(
                     translationService.LocalizeInterface("msgErrorDuplicateDocumentNumber"), this.documentType));
                return await Task.FromResult(-1);
            }
            return await base.Invoke(request);
        }
    }
}
