/*
 * Blocks deletion of partner groups with Id 0 or 1. Invoke checks the captured group's Id; on
 * either value it raises a prohibited-activity event for the PartnersGroup nomenclature with a
 * localized message and returns -1. Any other Id, such as 2, passes to base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.PartnersGroup
{
    /// <summary>
    /// Проверка возможности удаления группы партнеров
    /// </summary>
    public class BasePartnersGroupCanNotBeDeleted : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Dereferenced in Invoke without a null check, unlike in PartnersGroupIsSelected, so a
        /// group must be supplied here.
        /// </summary>
        private readonly IBaseGroup group;

        public BasePartnersGroupCanNotBeDeleted(ITranslationService translationService, IEventsAggregator eventsAggregator, IBaseGroup group)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.group = group;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на неудаляемые группы партнеров с Id 0 и 1
            if (group.Id == 0 || group.Id == 1)
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new ProhibitedNomenclatureActivityEventArgs(translationService.LocalizeInterface("msgBasePartnerGroupCanNotBeDeleted"), ENomenclatures.PartnersGroup));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // The request object passes through untouched; the decision rests on the group alone.
            return await base.Invoke(request);
        }
    }
}
