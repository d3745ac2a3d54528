// Stand-in for the device sessions of the printer driver library (fiscal printers, receipt printers,
// system printers). No device is driven: each document is filled from the session's templates and
// written as a text file under Common.Helpers.DeviceJournal.Folder/<device>, fiscal receipts are
// numbered, and the day's totals, each receipt's total and the cash in the drawer are kept as
// counters there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using PrinterService.Enums;
using PrinterService.Helpers;
using PrinterService.Interfaces;
using PrinterService.Models;
using PrinterService.Models.Exceptions;

namespace PrinterService.BasePrinterServices
{
    /// <summary>
    /// A printer session that prints to text files.
    /// </summary>
    internal class StandInPrinterService : IPrinterService
    {
        private const string ReceiptCounter = "receipt";
        private const string DocumentCounter = "document";
        private const string ZReportCounter = "zreport";
        private const string DayReceiptsCounter = "day-receipts";
        private const string DaySalesCounter = "day-sales";
        private const string DayRefundsCounter = "day-refunds";
        private const string CashCounter = "cash";

        private readonly BaseFiscalPrintSettings settings;
        private readonly StandInPrinterConfiguration model;

        internal StandInPrinterService(BaseFiscalPrintSettings settings, StandInPrinterConfiguration model)
        {
            this.settings = settings;
            this.model = model;
        }

        private string Device => model.SerialNumber;

        public IStatusObject LastStatus { get; } = new StatusObject();

        public bool SetDateTime() => true;

        public string GetPrinterSerialNumber() => model.SerialNumber;

        public string GetPrinterFiscalMemoryNumber() => model.FiscalMemoryNumber;

        public FiscalResult PrintDailyReport(bool isZReport)
        {
            long number = isZReport ? DeviceJournal.NextNumber(Device, ZReportCounter) : DeviceJournal.ReadCounter(Device, ZReportCounter) + 1;
            decimal sales = ToMoney(DeviceJournal.ReadCounter(Device, DaySalesCounter));
            decimal refunds = ToMoney(DeviceJournal.ReadCounter(Device, DayRefundsCounter));
            var values = new Dictionary<string, object>
            {
                { "ReportName", isZReport ? "Z REPORT" : "X REPORT" },
                { "ReceiptCount", DeviceJournal.ReadCounter(Device, DayReceiptsCounter) },
                { "Sales", sales },
                { "Refunds", refunds },
                { "Cash", ToMoney(DeviceJournal.ReadCounter(Device, CashCounter)) },
            };
            FiscalResult result = Print(SupportedDocumentsEnum.DailyMethodicalCounterIndexes, (isZReport ? "z-report-" : "x-report-") + number.ToString("0000"), null, values, (ulong)number, sales - refunds);
            if (isZReport)
            {
                DeviceJournal.ResetCounter(Device, DayReceiptsCounter);
                DeviceJournal.ResetCounter(Device, DaySalesCounter);
                DeviceJournal.ResetCounter(Device, DayRefundsCounter);
            }

            return result;
        }

        public FiscalResult PrintDuplicate()
        {
            long number = DeviceJournal.ReadCounter(Device, ReceiptCounter);
            string original = DeviceJournal.DocumentPath(Device, ReceiptName(number));
            if (number == 0 || !File.Exists(original))
            {
                throw new CommandCanNotBeExcutedException("There is no receipt to copy.");
            }

            string text = "DUPLICATE" + Environment.NewLine + File.ReadAllText(original);
            DeviceJournal.WriteDocument(Device, ReceiptName(number) + "-duplicate-" + DeviceJournal.NextNumber(Device, DocumentCounter), text);
            return Result((ulong)number, ToMoney(DeviceJournal.ReadCounter(Device, ReceiptName(number))));
        }

        public FiscalResult MoneyTransfer(MoneyTransferEnum transferType, decimal amount, string userNumber, string userPassword)
        {
            long cents = ToCents(amount);
            if (cents <= 0)
            {
                throw new CommandCanNotBeExcutedException("The amount must be greater than zero.");
            }

            if (transferType == MoneyTransferEnum.Withdrawal && cents > DeviceJournal.ReadCounter(Device, CashCounter))
            {
                throw new CommandCanNotBeExcutedException("Not enough cash in the drawer.");
            }

            long cash = DeviceJournal.AddToCounter(Device, CashCounter, transferType == MoneyTransferEnum.Deposit ? cents : -cents);
            var values = new Dictionary<string, object> { { "UserNumber", userNumber }, { "Amount", amount }, { "Cash", ToMoney(cash) } };
            SupportedDocumentsEnum document = transferType == MoneyTransferEnum.Deposit ? SupportedDocumentsEnum.CashIn : SupportedDocumentsEnum.CashOut;
            long number = DeviceJournal.NextNumber(Device, DocumentCounter);
            return Print(document, (transferType == MoneyTransferEnum.Deposit ? "cash-in-" : "cash-out-") + number.ToString("0000000"), null, values, (ulong)number, amount);
        }

        public FiscalResult PrintSummaryMonthReport(DateTime fromDate, DateTime toDate)
        {
            string folder = Path.Combine(DeviceJournal.Folder, Device);
            int receipts = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "receipt-*.txt").Count(f => !f.Contains("-duplicate-") && File.GetLastWriteTime(f) >= fromDate.Date && File.GetLastWriteTime(f) < toDate.Date.AddDays(1))
                : 0;
            var values = new Dictionary<string, object> { { "From", fromDate.ToString("dd.MM.yyyy") }, { "To", toDate.ToString("dd.MM.yyyy") }, { "ReceiptCount", receipts } };
            long number = DeviceJournal.NextNumber(Device, DocumentCounter);
            return Print(SupportedDocumentsEnum.CheckReport, "period-report-" + number.ToString("0000000"), null, values, (ulong)number, 0);
        }

        public FiscalResult PrintFiscalReceipt<T>(PrintData<T> printData, SupportedDocumentsEnum documentType)
        {
            return PrintReceipt(printData, documentType == SupportedDocumentsEnum.NotDefined ? SupportedDocumentsEnum.FiscalCheck : documentType, false);
        }

        public Task<FiscalResult> PrintNonFiscalReceiptAsync<T>(PrintData<T> printData, SupportedDocumentsEnum documentType)
        {
            return Task.Run(() =>
            {
                CheckItems(printData);
                long number = DeviceJournal.NextNumber(Device, DocumentCounter);
                decimal total = Total(printData);
                var values = new Dictionary<string, object> { { "Total", total } };
                return Print(documentType == SupportedDocumentsEnum.NotDefined ? SupportedDocumentsEnum.NonFiscalCheck : documentType, "non-fiscal-" + number.ToString("0000000"), printData, values, (ulong)number, total);
            });
        }

        public FiscalResult PrintRefund(RefundData<ItemPrintData> refundData, SupportedDocumentsEnum documentType)
        {
            return PrintReceipt(refundData, documentType == SupportedDocumentsEnum.NotDefined ? SupportedDocumentsEnum.Return : documentType, true);
        }

        public FiscalResult PrintDocument<T>(T document, SupportedDocumentsEnum documentType)
        {
            switch (document)
            {
                case RefundData<ItemPrintData> refund:
                    return PrintRefund(refund, documentType);
                case PrintData<ItemPrintData> receipt:
                    return PrintFiscalReceipt(receipt, documentType);
                case TransactionPrintData slip:
                    long number = DeviceJournal.NextNumber(Device, DocumentCounter);
                    return Print(SupportedDocumentsEnum.TransactionData, "card-slip-" + number.ToString("0000000"), slip, null, (ulong)number, slip.Amount);
                default:
                    long textNumber = DeviceJournal.NextNumber(Device, DocumentCounter);
                    return Print(SupportedDocumentsEnum.TextDocument, "text-" + textNumber.ToString("0000000"), null, new Dictionary<string, object> { { "Text", document } }, (ulong)textNumber, 0);
            }
        }

        public void Dispose()
        {
        }

        private FiscalResult PrintReceipt<T>(PrintData<T> printData, SupportedDocumentsEnum document, bool isRefund)
        {
            CheckItems(printData);
            decimal total = Total(printData);
            long number = DeviceJournal.NextNumber(Device, ReceiptCounter);
            var values = new Dictionary<string, object> { { "Total", total } };
            FiscalResult result = Print(document, ReceiptName(number), printData, values, (ulong)number, total);

            DeviceJournal.AddToCounter(Device, ReceiptName(number), ToCents(total));
            DeviceJournal.NextNumber(Device, DayReceiptsCounter);
            DeviceJournal.AddToCounter(Device, isRefund ? DayRefundsCounter : DaySalesCounter, ToCents(total));
            long cashPaid = printData.TotalAmounts.Where(p => p.PaymentType == PaymentEnum.type0 || p.PaymentType == PaymentEnum.PaymentCash).Sum(p => ToCents(p.Amount));
            if (cashPaid > 0)
            {
                long cashChange = isRefund ? 0 : ToCents(printData.Change);
                DeviceJournal.AddToCounter(Device, CashCounter, isRefund ? -cashPaid : cashPaid - cashChange);
            }

            return result;
        }

        private FiscalResult Print(SupportedDocumentsEnum document, string name, object data, Dictionary<string, object> values, ulong number, decimal total)
        {
            FiscalResult result = Result(number, total);
            values = values ?? new Dictionary<string, object>();
            values["DocumentNumber"] = number;
            values["DocumentDateTime"] = result.DocumentDateTime;
            values["DeviceNumber"] = result.DeviceNumber;
            values["FiscalMemoryNumber"] = result.FiscalMemoryNumber;
            if (!settings.Templates.TryGetValue(document, out List<TemplateSemantic> template))
            {
                template = TemplateGenerator.GenerateDefaultTemplateСollection()[document];
            }

            DeviceJournal.WriteDocument(Device, name, TemplateRenderer.Render(template, data, values));
            return result;
        }

        private FiscalResult Result(ulong number, decimal total)
        {
            return new FiscalResult
            {
                ReceiptNumber = number,
                DeviceNumber = model.SerialNumber,
                FiscalMemoryNumber = model.IsFiscal ? model.FiscalMemoryNumber : string.Empty,
                DocumentDateTime = DateTime.Now,
                VerificationUrl = string.Empty,
                TotalReceipt = total,
            };
        }

        private static void CheckItems<T>(PrintData<T> printData)
        {
            if (printData?.Items == null || printData.Items.Count == 0)
            {
                throw new CommandCanNotBeExcutedException("A receipt needs at least one line.");
            }
        }

        /// <summary>
        /// Sum of the line amounts of a receipt.
        /// </summary>
        private static decimal Total<T>(PrintData<T> printData) => printData.Items.OfType<ItemPrintData>().Sum(i => i.Price.GetValueOrDefault());

        private static string ReceiptName(long number) => "receipt-" + number.ToString("0000000");

        private static long ToCents(decimal amount) => (long)Math.Round(amount * 100, MidpointRounding.AwayFromZero);

        private static decimal ToMoney(long cents) => cents / 100m;

        private class StatusObject : IStatusObject
        {
            public bool DailyReportNeeded => false;
        }
    }
}
