/*
 * Rejects a partner whose tax number the repository reports as already recorded. Invoke awaits
 * PartnerTaxNumberIsDuplicatedAsync with the captured partner's TaxNumber and Id. On true it
 * raises a validation-error event for the PartnerTaxNumber field, localized from
 * msgPartnerTaxNumberExists, and returns -1; on false the request passes to base.Invoke.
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
    /// Tax Number не должен дублироваться
    /// </summary>
    public class PartnerTaxNumberIsNotDuplicated : AbstractStage
    {
        private readonly IPartnerRepository partnerRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Read only inside Invoke. TaxNumber reaches the repository as stored, with no trimming or
        /// null check here, so the repository alone decides what counts as a duplicate.
        /// </summary>
        private readonly IBasePartner partner;

        public PartnerTaxNumberIsNotDuplicated(IPartnerRepository partnerRepository, ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner partner)
        {
            this.partnerRepository = partnerRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partner = partner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на дубликат TaxNumber
            if (await partnerRepository.PartnerTaxNumberIsDuplicatedAsync(partner.TaxNumber, partner.Id))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnerTaxNumberExists"), EValidatedNomenclatureFields.PartnerTaxNumber));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            return await base.Invoke(request);
        }
    }
}
