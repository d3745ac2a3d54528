/*
 * Requires the partners group name passed at construction to be non-empty. A null or empty name
 * makes Invoke raise a validation-error event on the partners group name field and return -1; any
 * other string is passed on to the base Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.PartnersGroup
{
    /// <summary>
    /// Class used to prevent new created partner's group from empty name.
    /// </summary>
    public class PartnersGroupNameIsNotEmpty : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;
        /// <summary>
        /// The name is stored as a plain string at construction, so a later rename of the group is
        /// not seen by this check.
        /// </summary>
        private readonly string partnersGroupName;

        /// <summary>
        /// Constructor for initialization new instance of <see cref="PartnersGroupNameIsNotEmpty"/>.
        /// </summary>
        /// <param name="translationService">Service for translation.</param>
        /// <param name="partnersGroupName">Partners group's name for check.</param>
        public PartnersGroupNameIsNotEmpty(
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            string partnersGroupName)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partnersGroupName = partnersGroupName;
        }

        /// <inheritdoc/>
        public async override Task<object> Invoke(object request)
        {
            // Whitespace such as " " is not caught, since IsNullOrEmpty does not trim.
            if (string.IsNullOrEmpty(partnersGroupName))
            {
                // The message key msgGroupNameIsEmpty is shared with the items group empty-name
                // rule; the PartnersGroupName field sets this one apart.
                eventsAggregator?.InvokeCallBacks<NomenclatureValidationErrorEventArgs>(new NomenclatureValidationErrorEventArgs(
                    translationService.LocalizeInterface("msgGroupNameIsEmpty"),
                    EValidatedNomenclatureFields.PartnersGroupName));

                return await Task.FromResult(-1);
            }

            return await base.Invoke(request);
        }
    }
}
