/*
 * Carries the outcome of a printer or fiscal command: receipt number, fiscal memory and device
 * numbers, time, total, type, printed data and any exception. Most values can be set only inside
 * the assembly, while ReceiptType, ResultException and AdditionalData are open to any caller.
 */
using Telbebex.CommonLibrary.Enums;
using PrinterService.Models;
using System;

namespace Telbebex.DeviceService.Helpers
{
    public class FiscalExecutionResult
    {
        public FiscalExecutionResult()
        {
            ReceiptType = default(EECCheckTypes);
            ReceiptNumber = 0;
            // Defaults to the local clock at construction, so a result that is never filled in
            // still carries the moment it was made.
            DocumentDateTime = DateTime.Now;
            FiscalMemoryNumber = string.Empty;
            DeviceNumber = "OO000000";
            ResultException = null;
        }

        public ulong ReceiptNumber { get; internal set; }

        public string FiscalMemoryNumber { get; internal set; }

        public DateTime DocumentDateTime { get; internal set; }

        public string DeviceNumber { get; internal set; }

        public decimal TotalReceipt { get; internal set; }

        public EECCheckTypes ReceiptType { get; set; }

        public PrintData<ItemPrintData> ReceiptData { get; internal set; }

        public Exception ResultException { get; set; }

        public object AdditionalData { get; set; }

        public static explicit operator FiscalExecutionResult(FiscalResult fiscoResult)
        {
            FiscalExecutionResult result = new FiscalExecutionResult();
            // A null FiscalResult yields the defaults. ReceiptType, ReceiptData, ResultException
            // and AdditionalData are never copied, and TotalReceipt is read through a cast to
            // Result.
            if (fiscoResult != null)
            {
                result.ReceiptNumber = fiscoResult.ReceiptNumber;
                result.FiscalMemoryNumber = fiscoResult.FiscalMemoryNumber;
                result.DocumentDateTime = fiscoResult.DocumentDateTime;
                result.DeviceNumber = fiscoResult.DeviceNumber;
                result.TotalReceipt = ((Result)fiscoResult).TotalReceipt;
            }

            return result;
        }
    }
}
