using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Rules.Common;

namespace Infrastructure.Rules.Item
{
    /// <summary>
    /// Checks if user agrees to delete the item with dialog box message.
    /// </summary>
    public class UserAgreesToDeleteItem : UserAgreesToDeleteNomenclature
    {
        /// <summary>
        /// Initializes a new instance of "UserAgreesToDeleteItem".
        /// </summary>
        /// <param name="dialogBoxService">Dialog box service for get answer.</param>
        /// <param name="translationService">Translation service.</param>
        public UserAgreesToDeleteItem(
            IDialogBoxService dialogBoxService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator)
            : base("msgDoYouWantDeleteItem", dialogBoxService, translationService, eventsAggregator)
        { 
        }
    }
}
