/*
 * Blocks deletion of the partner whose Id equals 1. Invoke compares the captured partner's Id; on
 * a match it raises a prohibited-activity event for the Partners nomenclature with a localized
 * message and returns -1. Any other Id, for example 2, passes the request on to base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Partner
{
    /// <summary>
    /// Проверка возможности удаления партнера
    /// </summary>
    public class BasePartnerCanNotBeDeleted : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Captured at construction and dereferenced in Invoke without a null check, so a partner
        /// must be supplied.
        /// </summary>
        private readonly IBasePartner partner;

        public BasePartnerCanNotBeDeleted(ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner partner)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partner = partner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на неудаляемого партнера: с Id = 1
            if (partner.Id == 1)
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new ProhibitedNomenclatureActivityEventArgs(translationService.LocalizeInterface("msgBasePartnerCanNotBeDeleted"), ENomenclatures.Partners));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // The request argument is not read here; only the partner given to the constructor
            // decides the outcome.
            return await base.Invoke(request);
        }
    }
}
