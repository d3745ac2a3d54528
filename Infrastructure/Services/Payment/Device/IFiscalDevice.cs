using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Payment;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// A device that fiscalizes receipts (a fiscal printer, or the software fallback).
    /// </summary>
    public interface IFiscalDevice
    {
        /// <summary>
        /// Prints the refund receipt of <paramref name="orderList"/> for the sale receipt
        /// <paramref name="receiptNumber"/> of the fiscal device <paramref name="fiscalSerialNumber"/>.
        /// </summary>
        Task<IFiscalResult> PrintRefundReceiptAsync(IList<IBaseOperationDetails> orderList,
                                                    string fiscalSerialNumber,
                                                    string fiscalMemoryNumber,
                                                    string operatorNumber,
                                                    ulong receiptNumber,
                                                    DateTime receiptDate,
                                                    ERefundReasons refundReason);

        /// <summary>
        /// Prints the sale receipt of <paramref name="orderList"/> paid with
        /// <paramref name="paymentType"/>.
        /// </summary>
        Task<IFiscalResult> PrintReceiptAsync(IList<IBaseOperationDetails> orderList, EPaymentTypes paymentType, decimal receivedAmount);
    }
}
