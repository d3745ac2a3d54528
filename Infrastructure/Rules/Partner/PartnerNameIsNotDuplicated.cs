/*
 * Rejects a partner whose name the repository reports as already taken. Invoke awaits
 * PartnerNameIsDuplicatedAsync with the captured partner's Name and Id. On true it raises a
 * validation-error event tagged with the PartnerName field and returns -1; on false the request
 * continues to base.Invoke.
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
    /// Имя не должно дублироваться
    /// </summary>
    public class PartnerNameIsNotDuplicated : AbstractStage
    {
        private readonly IPartnerRepository partnerRepository;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Dereferenced in Invoke for Name and Id with no null check, so it must be non-null when
        /// the stage runs.
        /// </summary>
        private readonly IBasePartner partner;

        public PartnerNameIsNotDuplicated(IPartnerRepository partnerRepository, ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner partner)
        {
            this.partnerRepository = partnerRepository;
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partner = partner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на дубликат имени
            if (await partnerRepository.PartnerNameIsDuplicatedAsync(partner.Name, partner.Id))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnerNameIsDuplicated"), EValidatedNomenclatureFields.PartnerName));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // If the repository call throws, the exception leaves Invoke before either the event
            // or this line runs.
            return await base.Invoke(request);
        }
    }
}
