/*
 * Requires the document number text to parse as a positive 64-bit integer. If it does not, it
 * reports a localized document validation error and returns -1. If it does, the request passes to
 * base.Invoke.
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
    public class DocumentNumberIsValid : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly string docNumber;
        private readonly EDocumentTypes documentType;

        public DocumentNumberIsValid(ITranslationService translationService, IEventsAggregator eventsAggregator,
            string docNumber, EDocumentTypes documentType)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.docNumber = docNumber;
            this.documentType = documentType;
        }

        public override async Task<object> Invoke(object request)
        {
            // "0", "-3", "12a", empty or null text, and values beyond long.MaxValue all fail.
            // long.TryParse accepts surrounding whitespace, a leading plus sign and leading zeros,
            // so " 0007" passes as 7.
            if (!long.TryParse(docNumber, out long documentNumber) || documentNumber < 1)
            {
                this.eventsAggregator?.InvokeCallBacks(new DocumentValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgInvalidDocumentNumber"), documentType));
                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
