// Stands in for the device contract of the printer driver library.
using System;
using System.Threading.Tasks;
using PrinterService.Enums;
using PrinterService.Models;

namespace PrinterService.Interfaces
{
    /// <summary>
    /// A printer or fiscal device session.
    /// </summary>
    public interface IPrinterService : IDisposable
    {
        /// <summary>Status after the last command.</summary>
        IStatusObject LastStatus { get; }

        /// <summary>Sets the device clock to now; true when the device answered.</summary>
        bool SetDateTime();

        /// <summary>Serial number of the device.</summary>
        string GetPrinterSerialNumber();

        /// <summary>Number of the fiscal memory.</summary>
        string GetPrinterFiscalMemoryNumber();

        /// <summary>Prints the daily report: Z (closes the day) or X.</summary>
        FiscalResult PrintDailyReport(bool isZReport);

        /// <summary>Prints a copy of the last receipt.</summary>
        FiscalResult PrintDuplicate();

        /// <summary>Puts cash in or takes it out of the drawer.</summary>
        FiscalResult MoneyTransfer(MoneyTransferEnum transferType, decimal amount, string userNumber, string userPassword);

        /// <summary>Prints the report of a period.</summary>
        FiscalResult PrintSummaryMonthReport(DateTime fromDate, DateTime toDate);

        /// <summary>Prints a fiscal receipt.</summary>
        FiscalResult PrintFiscalReceipt<T>(PrintData<T> printData, SupportedDocumentsEnum documentType);

        /// <summary>Prints a non-fiscal receipt.</summary>
        Task<FiscalResult> PrintNonFiscalReceiptAsync<T>(PrintData<T> printData, SupportedDocumentsEnum documentType);

        /// <summary>Prints a refund receipt.</summary>
        FiscalResult PrintRefund(RefundData<ItemPrintData> refundData, SupportedDocumentsEnum documentType);

        /// <summary>Prints any document (refund, card slip, receipt).</summary>
        FiscalResult PrintDocument<T>(T document, SupportedDocumentsEnum documentType);
    }
}
