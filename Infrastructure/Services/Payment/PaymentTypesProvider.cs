using System.Collections.Generic;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Interfaces;

namespace Infrastructure.Services.Payment
{
    /// <summary>
    /// Names the fiscal device prints for the payment types it accepts: the types the device
    /// service's PaymentTypesHelper puts in a device payment slot, each under its document label in
    /// the current language (its own name where there is no label or no translation service).
    /// </summary>
    public class PaymentTypesProvider : IPaymentTypesProvider
    {
        /// <summary>
        /// The payment types that have a device payment slot.
        /// </summary>
        private static readonly EPaymentTypes[] devicePaymentTypes =
        {
            EPaymentTypes.Cash, EPaymentTypes.Card, EPaymentTypes.OTHER, EPaymentTypes.Credit, EPaymentTypes.Check,
            EPaymentTypes.Cash2, EPaymentTypes.Cash3, EPaymentTypes.BankNote, EPaymentTypes.QR
        };

        /// <inheritdoc/>
        public Dictionary<EPaymentTypes, string> GetPaymentTypes()
        {
            ITranslationService translationService = Locator.Current.GetService<ITranslationService>();
            var paymentTypes = new Dictionary<EPaymentTypes, string>();
            foreach (EPaymentTypes paymentType in devicePaymentTypes)
            {
                paymentTypes.Add(paymentType, translationService is null ? paymentType.ToString() : paymentType.LocalizePaymentType(translationService));
            }

            return paymentTypes;
        }
    }
}
