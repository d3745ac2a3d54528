/*
 * Prints the payment's card transaction data on the fiscal device as one stage of the sale chain.
 * Invoke checks the request, skips printing when there is no transaction data, and otherwise
 * loops: it prints, turns any device error into a title and message, and asks the operator to
 * abort, retry or ignore.
 */
using System;
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Translation;
using Infrastructure.Models.Payment;

namespace Infrastructure.Commands.Sale
{
    /// <summary>
    /// Sale step that prints the card transaction slip on the fiscal device. Payments without
    /// transaction data pass straight on; a failed print can be retried or ignored (the payment is
    /// already taken, so the sale goes on), or the sale aborted.
    /// </summary>
    public class PrintTransactionData : AbstractStage
    {
        #region Private fields...
        private readonly IPaymentService paymentService;
        private readonly ITranslationService translationService;
        private readonly IDialogBoxService dialogBoxService;
        private readonly ILoggerService loggerService;
        private readonly IErrorProvider<DeviceErrorDescription> errorProvider;
        #endregion // Private fields.

        #region Construction...
        public PrintTransactionData(IPaymentService paymentService,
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
            // The pattern both checks the type and binds payment, so any other request type is
            // rejected before a print is tried.
            if (request is not IPaymentObject payment)
                throw new InvalidCastException("Function parameter is not IPaymentObject!");

            // Both the transaction data and its base data must be present; otherwise nothing is
            // printed and the base result is returned for the same payment.
            if (payment.TransactionData is null || payment.TransactionData.BaseTransactionData is null)
                return await base.Invoke(payment);

            // Each pass prints once. The loop ends only through the returns below, so Retry, or
            // any dialog result other than Abort or Ignore, prints again.
            while (true)
            {
                IFiscalResult result = await paymentService.PrintTransactionDataAsync(payment.TransactionData);
                // A null error description is the only success signal read from the result.
                if (result.ErrorDescription is null)
                    return await base.Invoke(payment);

                // This stage and the method name go to the provider along with the raw device
                // error.
                DeviceErrorDescription description = errorProvider.GetDeviceErrorDescription(this, "Invoke", result.ErrorDescription);
                switch (await dialogBoxService.ShowAbortRetryIgnoreDialogAsync(description.Message, description.Title))
                {
                    case EDialogBoxResults.Abort:
                        // Abort returns -1 in place of the base result.
                        return await Task.FromResult<object>(-1);
                    case EDialogBoxResults.Ignore:
                        // Ignore logs a warning with the transaction number and then goes on as if
                        // the print had succeeded.
                        loggerService.RegisterError(EApplicationLogEvents.Warning, $"Printing of transaction data {payment.TransactionData.TransactionNumber} is ignored!");
                        return await base.Invoke(payment);
                }
            }
        }
        #endregion // Ovverride methods.
    }
}
