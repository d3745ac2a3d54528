/*
 * Deletes the partner given at construction from the repository by its id. On success the request
 * goes on to the base stage. On failure the error is logged, a DataBaseErrorEventArgs with
 * localized text is published through the events aggregator, and -1 is returned instead of calling
 * the base stage.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;

using Infrastructure.Services.GlobalEvents.EventsArgs;

namespace Infrastructure.Commands.Partner
{
    public class DeletePartner : AbstractStage
    {
        #region Private fields
        private readonly IPartnerRepository partnerRepository;
        private readonly ITranslationService translationService;
        private readonly ILoggerService loggerService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly IBasePartner partner;
        #endregion // Private fields

        #region Construction
        public DeletePartner(IBasePartner partner, IPartnerRepository partnerRepository,
                              ITranslationService translationService,
                              ILoggerService loggerService,
                              IEventsAggregator eventsAggregator)
        {
            this.partnerRepository = partnerRepository;
            this.translationService = translationService;
            this.loggerService = loggerService;   
            this.eventsAggregator = eventsAggregator;

            this.partner = partner;
        }
        #endregion // Construction

        #region Ovverride methods
        public async override Task<object> Invoke(object request)
        {
            // Any result other than true is handled as a failed delete in the else branch.
            if (await partnerRepository.DeletePartnerAsync(partner.Id) == true)
            {
                return await base.Invoke(request);
            }
            else
            {
                // The logger and aggregator may be null and are then skipped, but
                // translationService is used without a check, so it must be set.
                loggerService?.RegisterError(this, "An error occurred during deleting the partner data from the database!");
                eventsAggregator?.InvokeCallBacks(new DataBaseErrorEventArgs(translationService.LocalizeInterface("msgErrorDuringDeletingPartner")));
                // -1 is the failure value the caller receives in place of the base stage's result.
                return await Task.FromResult<object>(-1);
            }
        }
        #endregion // Ovverride methods
    }
}
