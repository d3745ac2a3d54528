/*
 * Prints the fiscal refund receipt for an IRefundObject request and stores the result on that
 * object before passing it to the base stage. A device error is shown in an abort/retry/ignore
 * dialog. Abort returns -1, Retry prints again, and Ignore or No switches to a receipt printed
 * through NoFiscal; a warning is then logged and the object is flagged as skipped by the client.
 * The instance keeps the last fiscal result and an isPrinted flag, so invoking it again after a
 * successful print reuses that result without printing. A null request, or one of another type,
 * throws.
 */
using System;
using System.Threading.Tasks;
using Splat;
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.DialogBox;

using Infrastructure.Helpers.Interfaces;
using BuildingBlocks.Enums;
using Infrastructure.Extensions;
using Infrastructure.Services.Payment.Device;
using Infrastructure.Models.Payment;

namespace Infrastructure.Commands.Refund
{
    public class PrinfRefundReceipt : AbstractStage
    {
        #region Private fields...
        private readonly IPaymentService paymentService;
        private readonly ITranslationService translationService;
        private readonly IDialogBoxService dialogBoxService;
        private readonly ILoggerService loggerService;
        private readonly IErrorProvider<DeviceErrorDescription> errorProvider;
        /// <summary>
        /// This is set to true only when the device print returns no error, and the fallback path
        /// leaves it false.
        /// </summary>
        private bool isPrinted;
        /// <summary>
        /// Holds the last receipt result across calls, and later calls reuse it after a successful
        /// device print.
        /// </summary>
        private IFiscalResult fiscalResult;
        #endregion // Private fields.

        #region Construction...
        public PrinfRefundReceipt(IPaymentService paymentService,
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

            isPrinted = false;
        }
        #endregion // Construction.

        #region Ovverride methods...
        public override async Task<object> Invoke(object request)
        {
            if (request is not null)
            {
                if (request is IRefundObject refundObject)
                {
                    if (!isPrinted)
                    {
                        // This is cleared on each entry, and only an Ignore or No dialog result
                        // sets it, which ends the loop.
                        bool printingSkipped = false;
                        do
                        {
                            fiscalResult = await paymentService.PrintRefundReceiptAsync(refundObject.OrderList,
                                                                                        refundObject.FiscalSerialNumber,
                                                                                        refundObject.FiscalMemoryNumber,
                                                                                        refundObject.OperatorNumber,
                                                                                        refundObject.ReceiptNumber,
                                                                                        refundObject.ReceiptDate,
                                                                                        refundObject.RefundReason);
                            // A null ErrorDescription is the only success signal checked here.
                            isPrinted = fiscalResult.ErrorDescription is null;

                            if (fiscalResult.ErrorDescription is null)
                            {
                                // The result is attached to the refund object before it moves on,
                                // so the base stage receives the object with this result already
                                // set.
                                refundObject.SetFiscalResult(fiscalResult);
                                return await base.Invoke(refundObject);
                            }
                            else
                            {
                                // The raw error description is turned into a title and message for
                                // the dialog, and this instance and the method name are passed
                                // along with it.
                                DeviceErrorDescription deviceErrorDescription = errorProvider.GetDeviceErrorDescription(this, "Invoke", fiscalResult.ErrorDescription);
                                // Abort ends the chain with -1, and Retry reprints on the device.
                                // Ignore and No leave the loop for the non-fiscal fallback.
                                // Any other result falls through the switch and also reprints.
                                switch (await dialogBoxService.ShowAbortRetryIgnoreDialogAsync(deviceErrorDescription.Message, deviceErrorDescription.Title))
                                {
                                    case EDialogBoxResults.Abort:
                                        // Abort returns -1 without calling the base stage and
                                        // without attaching any fiscal result to the refund
                                        // object.
                                        return await Task.FromResult<object>(-1);
                                    case EDialogBoxResults.Retry:
                                        // In a do-while loop, continue jumps to the loop
                                        // condition; printingSkipped is still false there, so the
                                        // print is attempted again.
                                        continue;
                                    case EDialogBoxResults.Ignore:
                                    case EDialogBoxResults.No:
                                        printingSkipped = true;
                                        break;
                                }
                            }
                        } while (!printingSkipped);

                        // The fallback builds a NoFiscal device from services resolved through the
                        // Splat locator and gives it the same refund data as the device print.
                        fiscalResult = await ((IFiscalDevice)new NoFiscal(Locator.Current.GetRequiredService<ISettingsService>(),
                                                                          Locator.Current.GetRequiredService<IOperations>())).PrintRefundReceiptAsync(refundObject.OrderList,
                                                                                                                                                      refundObject.FiscalSerialNumber,
                                                                                                                                                      refundObject.FiscalMemoryNumber,
                                                                                                                                                      refundObject.OperatorNumber,
                                                                                                                                                      refundObject.ReceiptNumber,
                                                                                                                                                      refundObject.ReceiptDate,
                                                                                                                                                      refundObject.RefundReason);
                        // The message includes the fiscal result already on the refund object,
                        // which may be null, next to the numbers of the fallback result.
                        loggerService.RegisterError(EApplicationLogEvents.Warning,
                                                    $"Printing of receipt {refundObject.FiscalResult?.FiscalNumber}-{refundObject.FiscalResult?.ReceiptNumber} (default receipt {fiscalResult.FiscalNumber}-{fiscalResult.ReceiptNumber}) is ignored by {refundObject.Customer.Name}!");
                        refundObject.SetFiscalResult(fiscalResult);
                        // The flag records that this receipt came from the fallback and not from
                        // the device.
                        refundObject.FiscalPrintingSkipedByClient = true;
                        return await base.Invoke(refundObject);
                    }
                    else
                    {
                        // This is reached when Invoke runs again on the same instance after a
                        // successful device print; the stored result is attached again and no new
                        // print is made.
                        refundObject.SetFiscalResult(fiscalResult);
                        return await base.Invoke(refundObject);
                    }
                }
                else
                    throw new InvalidCastException("Function parameter is not IPaymentObject!");
            }
            else
                throw new ArgumentNullException(nameof(request));
        }
        #endregion // Ovverride methods.
    }
}
