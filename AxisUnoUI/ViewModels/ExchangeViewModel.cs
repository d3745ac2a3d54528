/*
 * Supplies a parameterless exchange view model by resolving eight services and repositories from
 * the Splat locator and forwarding them to the abstract base class, since this class adds no
 * behaviour of its own.
 */
using AxisInfrastructure.ViewModels;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Exchange;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.GlobalEvents;
using Infrastructure.Extensions;
using Splat;
using BuildingBlocks.Repositories;

namespace AxisUnoUI.ViewModels
{
    public class ExchangeViewModel : AbstractExchangeViewModel
    {
        /// <summary>
        /// Each service is resolved when the constructor runs, so all eight, including the exchange
        /// repository and dialog box service, must already be registered in Locator.Current; the
        /// argument order follows the base constructor's parameters.
        /// </summary>
        public ExchangeViewModel()
            : base(Locator.Current.GetRequiredService<ISettingsService>(),
                   Locator.Current.GetRequiredService<ILoggerService>(),
                   Locator.Current.GetRequiredService<IValidationService>(),
                   Locator.Current.GetRequiredService<ITranslationService>(),
                   Locator.Current.GetRequiredService<IEventsAggregator>(),
                   Locator.Current.GetRequiredService<IExchangeService>(),
                   Locator.Current.GetRequiredService<IDialogBoxService>(),
                   Locator.Current.GetRequiredService<IExchangeRepository>())
        {
        }
    }
}
