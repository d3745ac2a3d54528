/*
 * Supplies the cash register screen's view model by deriving from AbstractCashRegisterViewModel
 * and filling its six constructor arguments from Splat's current locator, so the class adds no
 * behaviour of its own and can be created with no arguments.
 */
using AxisInfrastructure.ViewModels;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;

namespace My100R_Avalonia11.ViewModels
{
    public class CashRegisterViewModel : AbstractCashRegisterViewModel
    {
        /// <summary>
        /// Lookups run on each construction, in the order the base constructor expects its
        /// parameters.
        /// </summary>
        public CashRegisterViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<ILoggerService>(),
            Splat.Locator.Current.GetRequiredService<IValidationService>(),
            Splat.Locator.Current.GetRequiredService<ITranslationService>(),
            Splat.Locator.Current.GetRequiredService<IEventsAggregator>(),
            Splat.Locator.Current.GetRequiredService<IPaymentService>())
        {
        }
    }
}
