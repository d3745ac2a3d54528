/*
 * Card payment stage of the sale chain. A non-card payment goes straight on to the next stage. For
 * a card payment, the total of the order lines is charged on the POS terminal. On acceptance, the
 * terminal result is stored on the payment before the next stage runs. On failure, the operator
 * can retry or cancel, and cancelling returns -1 without running later stages.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Translation;
using Infrastructure.Models.Payment;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Commands.Sale
{
    /// <summary>
    /// Sale step that takes a card payment on the POS terminal. Other payment types pass straight
    /// on; a card payment passes on only once the terminal accepted it, with its transaction data
    /// set on the payment object.
    /// </summary>
    public class PaymentOrder : AbstractStage
    {
        #region Private fields...
        private readonly IPaymentService paymentService;
        private readonly ITranslationService translationService;
        private readonly IDialogBoxService dialogBoxService;
        private readonly IErrorProvider<DeviceErrorDescription> errorProvider;
        #endregion // Private fields.

        #region Construction...
        public PaymentOrder(IPaymentService paymentService,
                            ITranslationService translationService,
                            IDialogBoxService dialogBoxService,
                            IErrorProvider<DeviceErrorDescription> errorProvider)
        {
            this.paymentService = paymentService;
            this.translationService = translationService;
            this.dialogBoxService = dialogBoxService;
            this.errorProvider = errorProvider;
        }
        #endregion // Construction.

        #region Ovverride methods...
        public override async Task<object> Invoke(object request)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));
            if (request is not IPaymentObject payment)
                throw new InvalidCastException("Function parameter is not IPaymentObject!");

            // Only card payments use the terminal; every other payment type passes on unchanged.
            if (payment.PaymentType != EPaymentTypes.Card)
                return await base.Invoke(payment);

            // The charge is the sum of the line amounts. For example, lines of 10.50 and 4.50
            // charge 15.00. The amount is computed once, so each retry charges the same sum.
            decimal amount = payment.OrderList.Sum(o => o.Amount);
            // The payment is repeated until the terminal accepts it or the operator aborts.
            while (true)
            {
                IPOSTerminalResult result = await paymentService.PayByCardAsync(amount);
                // Both conditions must hold: no error description and a succeeded flag.
                if (result.ErrorDescription is null && result.IsSucceed)
                {
                    payment.SetTransactionData(result);
                    return await base.Invoke(payment);
                }

                // If the terminal reports failure without an error description, a generic
                // localized title and message are shown; otherwise the provider turns the device
                // error into one.
                DeviceErrorDescription description = result.ErrorDescription is null
                    ? new DeviceErrorDescription(translationService.LocalizeInterface("strPOSTerminal"), translationService.LocalizeInterface("msgTransactionIsNotSucceed"))
                    : errorProvider.GetDeviceErrorDescription(this, "Invoke", result.ErrorDescription);
                // Any answer other than Retry, cancel included, ends the chain with -1.
                if (await dialogBoxService.ShowCancelRetryDialogAsync(description.Message, description.Title) is not EDialogBoxResults.Retry)
                    return await Task.FromResult<object>(-1);
            }
        }
        #endregion // Ovverride methods.
    }
}
