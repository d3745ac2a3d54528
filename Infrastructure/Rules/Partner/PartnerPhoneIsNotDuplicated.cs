/*
 * Rejects a partner whose phone the repository reports as duplicated. Invoke awaits
 * PartnerPhoneIsDuplicatedAsync with the captured partner's Phone and Id. On true it raises a
 * validation-error event for the PartnerPhone field with a localized message and returns -1; on
 * false the request goes on to base.Invoke.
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
    /// Телефон не должен дублироваться
    /// </summary>
    public class PartnerPhoneIsNotDuplicated : AbstractStage
    {
        /// <summary>
        /// Queried on every Invoke with no cached answer, so running the stage twice asks the
        /// repository twice.
        /// </summary>
        private readonly IPartnerRepository partnerRepository;
        private readonly ITranslationService translationService;
        /// <summary>
        /// May be null: the null-conditional call then skips publishing the message, yet Invoke
        /// still returns -1 on a duplicate.
        /// </summary>
        private readonly IEventsAggregator eventsAggregator;

        private readonly IBasePartner partner;

        public PartnerPhoneIsNotDuplicated(IPartnerRepository partnerRepository, ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner partner)
        {
            this.partnerRepository = partnerRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partner = partner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на дубликат телефона
            if (await partnerRepository.PartnerPhoneIsDuplicatedAsync(partner.Phone, partner.Id))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnerPhoneIsDuplicated"), EValidatedNomenclatureFields.PartnerPhone));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            return await base.Invoke(request);
        }
    }
}
