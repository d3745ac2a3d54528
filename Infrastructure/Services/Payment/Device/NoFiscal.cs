/*
 * Stands in for a fiscal printer: no device is contacted, and each sale or refund takes the next
 * number of the unique sale number counter kept in the settings. NextReceiptNumberAsync asks the
 * helper for the current number, given the saved operations and the stored counter, then adds one
 * and writes it back before returning it. Refunds use the counter of the given fiscal serial
 * number, and sales use an empty serial number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using Infrastructure.Helpers;
using Infrastructure.Helpers.Interfaces;
using Infrastructure.Models.Payment;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// Fallback used when the fiscal printer is absent or the operator skips it: no receipt is
    /// printed, the receipt gets the next number of the program's own unique sale number counter.
    /// </summary>
    public class NoFiscal : IFiscalDevice
    {
        private readonly ISettingsService settingsService;
        private readonly IOperations operations;

        public NoFiscal(ISettingsService settingsService, IOperations operations)
        {
            this.settingsService = settingsService;
            this.operations = operations;
        }

        /// <summary>
        /// The refund result is built from the caller's data of the original sale, together with
        /// the new refund number.
        /// </summary>
        public async Task<IFiscalResult> PrintRefundReceiptAsync(IList<IBaseOperationDetails> orderList,
                                                                 string fiscalSerialNumber,
                                                                 string fiscalMemoryNumber,
                                                                 string operatorNumber,
                                                                 ulong receiptNumber,
                                                                 DateTime receiptDate,
                                                                 ERefundReasons refundReason)
        {
            // The number is drawn before the result is built, so the settings counter has advanced
            // even if building the result fails.
            ulong refundNumber = await NextReceiptNumberAsync(fiscalSerialNumber);
            return RefundFiscalResultModel.CreateDefaultInstance(fiscalSerialNumber, fiscalMemoryNumber, operatorNumber, receiptNumber,
                                                                 receiptDate, orderList, refundReason, refundNumber);
        }

        public async Task<IFiscalResult> PrintReceiptAsync(IList<IBaseOperationDetails> orderList, EPaymentTypes paymentType, decimal receivedAmount)
        {
            var result = new FiscalResultModel();
            // Sales pass an empty serial number, so the helper is given no device to look up.
            result.SetUSN(await NextReceiptNumberAsync(string.Empty));
            // The receipt amount is the sum of the lines' Amount; an empty list gives 0.
            result.SetReceiptAmount(orderList.Sum(o => o.Amount));
            return result;
        }

        /// <summary>Advances the unique sale number counter past every recorded number and returns it.</summary>
        private async Task<ulong> NextReceiptNumberAsync(string fiscalSerialNumber)
        {
            // Example: if the helper returns 41, the receipt gets 42 and 42 becomes the stored
            // counter; the stored unsigned counter is cast to long for the helper.
            ulong next = await UniqueSaleNumberHelper.GetActualUSN(operations, (long)settingsService.UniqueSaleNumber, fiscalSerialNumber) + 1;
            settingsService.UniqueSaleNumber = next;
            return next;
        }
    }
}
