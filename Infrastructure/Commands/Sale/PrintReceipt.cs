/*
 * Receipt printing stage of the sale chain. It prints on the fiscal device until the print
 * succeeds or the operator answers the error dialog. On success, the fiscal result is stored on
 * the payment and the next stage runs. Abort returns -1 and stops the chain. Ignore or No prints a
 * non-fiscal receipt through NoFiscal instead, logs a warning, marks the payment as skipped by the
 * client and still runs the next stage.
 */
using System;
using System.Threading.Tasks;
using Splat;
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Infrastructure.Helpers.Interfaces;
using Infrastructure.Models.Payment;
using Infrastructure.Services.Payment.Device;

namespace Infrastructure.Commands.Sale
{
    /// <summary>
    /// Sale step that prints the fiscal receipt, in the manner of the refund receipt: only after a
    /// successful print, or after the operator chooses the non-fiscal fallback, is the fiscal result
    /// set and the payment passed to the next stage.
    /// </summary>
    public class PrintReceipt : AbstractStage
    {
        #region Private fields...
        private readonly IPaymentService paymentService;
        private readonly ITranslationService translationService;
        private readonly IDialogBoxService dialogBoxService;
        private readonly ILoggerService loggerService;
        private readonly IErrorProvider<DeviceErrorDescription> errorProvider;
        #endregion // Private fields.

        #region Construction...
        public PrintReceipt(IPaymentService paymentService,
                            ITranslationService translationService,
                            IDialogBoxService dialogBoxService,
                            ILoggerService loggerService,
                            IErrorProvider<DeviceErrorDescription> errorProvider)
        {
            this.paymentService = paymentService;
            this.translationService = translationService;
            this.dialogBoxService = dialogBoxService;
            this.loggerService = loggerService;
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

            IFiscalResult fiscalResult;
            // Abort ends the chain, Retry prints again, Ignore (or No) takes the non-fiscal fallback.
            while (true)
            {
                // Every retry prints again with the same lines, payment type and received amount.
                fiscalResult = await paymentService.PrintReceiptAsync(payment.OrderList, payment.PaymentType, payment.ReceivedAmount);
                // Success is judged only by the absence of an error description.
                if (fiscalResult.ErrorDescription is null)
                {
                    payment.SetFiscalResult(fiscalResult);
                    return await base.Invoke(payment);
                }

                DeviceErrorDescription description = errorProvider.GetDeviceErrorDescription(this, "Invoke", fiscalResult.ErrorDescription);
                EDialogBoxResults answer = await dialogBoxService.ShowAbortRetryIgnoreDialogAsync(description.Message, description.Title);
                // Abort returns -1, and no later stage runs.
                if (answer == EDialogBoxResults.Abort)
                    return await Task.FromResult<object>(-1);
                // Any answer other than Abort, Ignore or No, such as Retry, goes round the loop
                // and prints again.
                if (answer is EDialogBoxResults.Ignore or EDialogBoxResults.No)
                    break;
            }

            // NoFiscal is built here from services taken out of Splat's Locator; it produces the
            // receipt number written in the warning below.
            fiscalResult = await new NoFiscal(Locator.Current.GetRequiredService<ISettingsService>(),
                                              Locator.Current.GetRequiredService<IOperations>()).PrintReceiptAsync(payment.OrderList, payment.PaymentType, payment.ReceivedAmount);
            // The customer may be absent, in which case the name in the message is empty.
            loggerService.RegisterError(EApplicationLogEvents.Warning,
                                        $"Printing of receipt is ignored (default receipt {fiscalResult.ReceiptNumber}) by {payment.Customer?.Name}!");
            payment.SetFiscalResult(fiscalResult);
            // The flag marks the sale as printed without the fiscal device for the stages that
            // follow.
            payment.FiscalPrintingSkipedByClient = true;
            return await base.Invoke(payment);
        }
        #endregion // Ovverride methods.
    }
}
