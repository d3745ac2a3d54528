/*
 * Accepts only the Sales and SalesSRV operation types, passing them on to base.Invoke. Any other
 * type is reported through the supplied callback and answered with -1. Malformed requests throw
 * instead of returning -1.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Translation;
using Telbebex.CommonLibrary.Enums;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Exchange
{
    public class OperationTypeIsSupported : AbstractStage
    {
        private readonly ITranslationService translationService;
        private readonly Action<string> nonSupportedOperTypeAction;

        public OperationTypeIsSupported(ITranslationService translationService, Action<string> nonSupportedOperTypeAction)
        {
            this.translationService = translationService;
            this.nonSupportedOperTypeAction = nonSupportedOperTypeAction;
        }

        public override async Task<object> Invoke(object request)
        {
            if (request is null)
                throw new ArgumentNullException();

            // The positional pattern matches a two-item tuple of an EOperTypes and a ulong, such
            // as a boxed (EOperTypes.Sales, 42UL). Any other shape throws ArgumentException.
            if (request is not (EOperTypes operType, ulong operNumber))
                throw new ArgumentException();

            if (operType is EOperTypes.Sales or EOperTypes.SalesSRV)
                return await base.Invoke(request);

            // Slot {0} of the format receives the operation number and slot {1} the enum name. If
            // the callback is null, nothing is localized or reported, but -1 is still returned.
            this.nonSupportedOperTypeAction?.Invoke(string.Format(
                this.translationService.LocalizeInterface("msgImportErrorNonSupportedOperType"), operNumber, operType.ToString()));
            return await Task.FromResult(-1);
        }
    }
}
