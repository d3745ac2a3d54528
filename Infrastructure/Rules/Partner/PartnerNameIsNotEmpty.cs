/*
 * Rejects an empty partner name. The name string is captured at construction. Invoke raises a
 * validation-error event tagged with the PartnerName field and returns -1 when that string is null
 * or empty; a non-empty name goes on to base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Translation;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Partner
{
    /// <summary>
    /// Название партнера не должно быть пустым
    /// </summary>
    public class PartnerNameIsNotEmpty : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Only the string is stored, so assigning a different name to the partner afterwards is
        /// not seen by this stage.
        /// </summary>
        private readonly string partnerName;

        public PartnerNameIsNotEmpty(ITranslationService translationService, IEventsAggregator eventsAggregator, string partnerName)
        {
            this.translationService = translationService;
            this.eventsAggregator = eventsAggregator;
            this.partnerName = partnerName;
        }

        public override async Task<object> Invoke(object request)
        {
            // Проверка на пустоту имени партнера
            if (string.IsNullOrEmpty(partnerName))
            {
                // Выполнение действий при досрочном выходе:
                // 1. Отображение сообщения пользователю
                eventsAggregator?.InvokeCallBacks(new NomenclatureValidationErrorEventArgs(translationService.LocalizeInterface("msgPartnerNameIsEmpty"), EValidatedNomenclatureFields.PartnerName));
                // 2. Вызов завершения работы Middleware
                return await Task.FromResult<object>(-1);
            }
            // A name made only of spaces, such as "  ", is neither null nor empty and reaches this
            // line.
            return await base.Invoke(request);
        }
    }
}
