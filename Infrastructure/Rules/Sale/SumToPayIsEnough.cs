/*
 * Checks that a cash payment covers its order lines. Invoke requires the request to be an
 * IPaymentObject, sums the Amount of every OrderList item and compares the total with
 * ReceivedAmount. On a shortfall it raises a payment validation event and returns -1. Non-cash
 * payments skip the comparison and go straight to base.Invoke.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using Splat;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Sale
{
    /// <summary>
    /// Проверка корректности суммы взаиморасчетов
    /// </summary>
    public class SumToPayIsEnough : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly IEventsAggregator eventsAggregator;

        /// <summary>
        /// Both services are resolved from Splat's Locator.Current when the rule is constructed,
        /// not when Invoke runs.
        /// </summary>
        public SumToPayIsEnough()
        {
            translationService = Locator.Current.GetRequiredService<ITranslationService>();
            eventsAggregator = Locator.Current.GetRequiredService<IEventsAggregator>();
        }

        public override async Task<object> Invoke(object request)
        {
            if (request != null)
            {
                if (request is IPaymentObject payment)
                {
                    if (payment.PaymentType == EPaymentTypes.Cash)
                    {
                        // Both sides are rounded to 3 decimals first, so differences below that
                        // precision do not fail. For example, orders of 10.0004 and 5 sum to
                        // 15.0004, which rounds to 15.000 and is not greater than a received 15.
                        if (Math.Round(payment.OrderList.Sum(p => p.Amount), 3) > Math.Round(payment.ReceivedAmount, 3))
                        {
                            eventsAggregator?.InvokeCallBacks(new PaymentValidationErrorEventArgs(translationService.LocalizeInterface("msgNotEnoughMoney")));
                            return await Task.FromResult<object>(-1);
                        }
                    }
                    return await base.Invoke(request);
                }
                else throw new InvalidCastException($"Function parameter is not IPaymentObject!");
            }

            // A null request ends here, while a non-null request of another type throws
            // InvalidCastException instead.
            throw new ArgumentNullException("request");
        }
    }
}
