using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Rules.Common;

namespace Infrastructure.Rules.ItemsGroup
{
    /// <summary>
    /// Checks if user agrees to delete the items group with dialog box message.
    /// </summary>
    public class UserAgreesToDeleteItemsGroup : UserAgreesToDeleteNomenclature
    {
        /// <summary>
        /// Initializes a new instance of "UserAgreesToDeleteItemsGroup".
        /// </summary>
        /// <param name="dialogBoxService">Dialog box service for get answer.</param>
        /// <param name="translationService">Translation service.</param>
        public UserAgreesToDeleteItemsGroup(
            IDialogBoxService dialogBoxService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator)
            : base("msgDoYouWantDeleteItemsGroup", dialogBoxService, translationService, eventsAggregator)
        {
        }
    }
}
