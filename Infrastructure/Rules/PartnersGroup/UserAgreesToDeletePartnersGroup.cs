using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Rules.Common;

namespace Infrastructure.Rules.PartnersGroup
{
    /// <summary>
    /// Checks if user agrees to delete the partners group with dialog box message.
    /// </summary>
    public class UserAgreesToDeletePartnersGroup : UserAgreesToDeleteNomenclature
    {
        /// <summary>
        /// Initializes a new instance of "UserAgreesToDeletePartnersGroup".
        /// </summary>
        /// <param name="dialogBoxService">Dialog box service for get answer.</param>
        /// <param name="translationService">Translation service.</param>
        public UserAgreesToDeletePartnersGroup(
            IDialogBoxService dialogBoxService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator)
            : base("msgDoYouWantDeletePartnersGroup", dialogBoxService, translationService, eventsAggregator)
        {
        }
    }
}
