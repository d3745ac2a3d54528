/*
 * Supplies a parameterless cash register view model by resolving six services from the Splat
 * locator and passing them to the abstract base class, which holds all the behaviour.
 */
using AxisInfrastructure.ViewModels;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using Infrastructure.Extensions;
using Splat;
using BuildingBlocks.Services.Payment;

namespace AxisUnoUI.ViewModels
{
    public class CashRegisterViewModel : AbstractCashRegisterViewModel
    {
        /// <summary>
        /// Services are looked up at construction time, so they must be registered in
        /// Locator.Current before this view model is created.
        /// </summary>
        public CashRegisterViewModel()
            : base(Locator.Current.GetRequiredService<ISettingsService>(),
                   Locator.Current.GetRequiredService<ILoggerService>(),
                   Locator.Current.GetRequiredService<IValidationService>(),
                   Locator.Current.GetRequiredService<ITranslationService>(),
                   Locator.Current.GetRequiredService<IEventsAggregator>(),
                   Locator.Current.GetRequiredService<IPaymentService>())
        {            
        }
    }
}
