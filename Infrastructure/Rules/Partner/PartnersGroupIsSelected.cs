/*
 * Requires a partner group to be chosen. Invoke treats a null group, or one with an Id below 1, as
 * unselected: it raises a validation-error event tagged with the PartnerGroup field and returns
 * -1. A group with Id 1 or higher passes to base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Partner
{
    /// <summary>
    /// Group должен быть выбран
    /// </summary>
    public class PartnersGroupIsSelected : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// May be null; the || check in Invoke tests for null first, so Id is never read on a null
        /// group.
        /// </summary>
        private readonly IBaseGroup group;

        public PartnersGroupIsSelected(ITranslationService translationService, IEventsAggregator eventsAggregator, IBaseGroup group)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.group = group;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка выбора группы партнеров
            if (group == null || group.Id < 1)
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnersGroupIsNotSelected"), EValidatedNomenclatureFields.PartnerGroup));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // Example: Id 0 or -3 returns -1, while Id 1 reaches this call.
            return await base.Invoke(request);
        }
    }
}
