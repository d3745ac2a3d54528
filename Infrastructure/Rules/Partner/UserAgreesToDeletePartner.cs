/*
 * Specializes UserAgreesToDeleteNomenclature only by passing the message key
 * msgDoYouWantDeletePartner to its constructor, along with the dialog, translation and events
 * services it receives; it adds no members of its own.
 */
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Rules.Common;

namespace Infrastructure.Rules.Partner
{
    public class UserAgreesToDeletePartner : UserAgreesToDeleteNomenclature
    {
        public UserAgreesToDeletePartner(IDialogBoxService dialogBoxService, ITranslationService translationService, IEventsAggregator eventsAggregator)
            : base("msgDoYouWantDeletePartner", dialogBoxService, translationService, eventsAggregator)
        {

        }
    }
}
