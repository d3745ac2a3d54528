/*
 * Ensures a document is not dated before its operation, comparing calendar days only. On failure
 * it raises a localized document validation error carrying the document type and returns -1.
 * Otherwise it calls base.Invoke with the request untouched.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Document
{
    public class DocumentDateIsValid : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly DateTime operationDate;
        private readonly DateTime documentDate;
        private readonly EDocumentTypes documentType;

        public DocumentDateIsValid(DateTime operationDate, DateTime documentDate, EDocumentTypes documentType, ITranslationService translationService, 
            IEventsAggregator eventsAggregator)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.operationDate = operationDate;
            this.documentDate = documentDate;
            this.documentType = documentType;
        }

        public override async Task<object> Invoke(object request)
        {
            // .Date drops the time of day, so an operation at 14:00 and a document at 09:00 on the
            // same day compare equal and pass. A document dated one day earlier gives a negative
            // comparison and fails.
            if (documentDate.Date.CompareTo(operationDate.Date) < 0)
            {
                this.eventsAggregator?.InvokeCallBacks(new DocumentValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgErrorDocDataAfterOperation"), documentType));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
