/*
 * Rejects a partner whose VAT number the repository reports as duplicated. Invoke awaits
 * PartnerVATNumberIsDuplicatedAsync with the captured partner's VATNumber and Id. On true it
 * raises a validation-error event for the PartnerVATNumber field with a localized message and
 * returns -1; on false the request continues to base.Invoke.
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
    /// VAT Number не должен дублироваться
    /// </summary>
    public class PartnerVATNumberIsNotDuplicated : AbstractStage
    {
        private readonly IPartnerRepository partnerRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// VATNumber and Id are passed as they are, including a null or empty VATNumber; the
        /// repository, not this stage, decides how such values compare.
        /// </summary>
        private readonly IBasePartner partner;

        public PartnerVATNumberIsNotDuplicated(IPartnerRepository partnerRepository, ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner partner)
        {
            this.partnerRepository = partnerRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partner = partner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на дубликат VATNumber
            if (await partnerRepository.PartnerVATNumberIsDuplicatedAsync(partner.VATNumber, partner.Id))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnerVATNumberIsDuplicated"), EValidatedNomenclatureFields.PartnerVATNumber));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // The request argument is forwarded unchanged and never inspected by this stage.
            return await base.Invoke(request);
        }
    }
}
