/*
 * Rejects a partner whose email the repository reports as already used. Invoke awaits
 * PartnerEMailIsDuplicatedAsync with the captured partner's Email and Id. When that returns true,
 * it raises a validation-error event tagged with the PartnerEmail field and returns -1; when it
 * returns false, the request passes to base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Partner
{
    /// <summary>
    /// Email не должен дублироваться
    /// </summary>
    public class PartnerEmailIsNotDuplicated : AbstractStage
    {
        private readonly IPartnerRepository partnerRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Both its Email and its Id go to the repository; the stage acts only on the boolean
        /// answer and does no comparison itself.
        /// </summary>
        private readonly IBasePartner partner;

        public PartnerEmailIsNotDuplicated(IPartnerRepository partnerRepository, ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner partner)
        {
            this.partnerRepository = partnerRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partner = partner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на дубликат Email
            if (await partnerRepository.PartnerEMailIsDuplicatedAsync(partner.Email, partner.Id))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnerEMailIsDuplicated"), EValidatedNomenclatureFields.PartnerEmail));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // A failing repository call propagates out of the await, so neither the event nor this
            // line runs in that case.
            return await base.Invoke(request);
        }
    }
}
