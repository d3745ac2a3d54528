/*
 * Provides the exchange screen's view model as a parameterless subclass of
 * AbstractExchangeViewModel. Its eight dependencies, including the exchange service, a dialog box
 * service and the exchange repository, are pulled from Splat's current locator when an instance is
 * built.
 */
using AxisInfrastructure.ViewModels;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Exchange;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;

namespace My100R_Avalonia11.ViewModels
{
    public class ExchangeViewModel : AbstractExchangeViewModel
    {
        /// <summary>
        /// Arguments are positional, so their order has to follow the base constructor's parameter
        /// list.
        /// </summary>
        public ExchangeViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<ILoggerService>(),
            Splat.Locator.Current.GetRequiredService<IValidationService>(),
            Splat.Locator.Current.GetRequiredService<ITranslationService>(),
            Splat.Locator.Current.GetRequiredService<IEventsAggregator>(),
            Splat.Locator.Current.GetRequiredService<IExchangeService>(),
            Splat.Locator.Current.GetRequiredService<IDialogBoxService>(),
            Splat.Locator.Current.GetRequiredService<IExchangeRepository>())
        {
        }
    }
}
