// Stands in for the command-result models of the printer driver library.
using System;

namespace PrinterService.Models
{
    /// <summary>
    /// Result of a device command.
    /// </summary>
    public class Result
    {
        /// <summary>Amount of the document.</summary>
        public decimal TotalReceipt { get; set; }
    }

    /// <summary>
    /// Result of a printed document.
    /// </summary>
    public class FiscalResult : Result
    {
        public ulong ReceiptNumber { get; set; }
        public string FiscalMemoryNumber { get; set; }
        public DateTime DocumentDateTime { get; set; }
        public string DeviceNumber { get; set; }
        public string VerificationUrl { get; set; }
    }
}
