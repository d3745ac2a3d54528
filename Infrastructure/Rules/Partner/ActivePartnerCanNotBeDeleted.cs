/*
 * Stops a partner from being deleted while the activity observer reports it as in use. Invoke asks
 * the observer about the partner captured at construction. If the partner is active, it publishes
 * a prohibited-activity event for the Partners nomenclature with a localized message and returns
 * -1. Otherwise the request is handed to base.Invoke unchanged.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.ActivityObserver;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Partner
{
    /// <summary>
    /// Проверка возможности удаления партнера
    /// </summary>
    public class ActivePartnerCanNotBeDeleted : AbstractStage
    {
        private readonly IActivityObserverService activityObserver;
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        private readonly IBasePartner deletingPartner;

        public ActivePartnerCanNotBeDeleted(ITranslationService translationService, IEventsAggregator eventsAggregator, IBasePartner deletingPartner)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            // The observer comes from ActivityObserverService.Instance rather than a constructor
            // parameter, so every instance of this rule queries that same shared object.
            activityObserver = ActivityObserverService.Instance;
            this.deletingPartner = deletingPartner;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка активности партнера
            if (activityObserver.PartnerIsActive(deletingPartner))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new ProhibitedNomenclatureActivityEventArgs(translationService.LocalizeInterface("msgPartnerIsUsed"), ENomenclatures.Partners));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // Reached only when the partner is not active; this stage never inspects the request
            // object itself.
            return await base.Invoke(request);
        }
    }
}
