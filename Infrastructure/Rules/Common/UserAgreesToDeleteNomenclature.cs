/*
 * Abstract confirmation stage whose subclasses supply the translation key of the question. The
 * question is localized and shown in a Yes/No dialog titled with the localized "strAttention"
 * text. A No answer returns -1; otherwise the busy state is raised and the request moves on
 * through base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Common
{
    public abstract class UserAgreesToDeleteNomenclature : AbstractStage
    {
        private readonly IDialogBoxService dialogBoxService;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly string keyMessage;

        public UserAgreesToDeleteNomenclature(string keyMessage, IDialogBoxService dialogBoxService, ITranslationService translationService, 
            IEventsAggregator eventsAggregator)
        {
            this.dialogBoxService = dialogBoxService;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.keyMessage = keyMessage;
        }

        public override async Task<object> Invoke(object request)
        {
            // Only EDialogBoxResults.No cancels; any other result the dialog returns lets the
            // stage continue.
            if (await this.dialogBoxService.ShowYesNoDialogAsync(
                this.translationService.LocalizeInterface(this.keyMessage),
                this.translationService.LocalizeInterface("strAttention")) is EDialogBoxResults.No)
                return await Task.FromResult(-1);

            // The busy state is raised only after consent, so declining never shows it. Nothing in
            // this stage sets it back to false.
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

            return await base.Invoke(request);
        }
    }
}
