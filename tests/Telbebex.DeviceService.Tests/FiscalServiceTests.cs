using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Common.Helpers;
using PrinterService.Enums;
using PrinterService.Models;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Models;
using Xunit;

namespace Telbebex.DeviceService.Tests
{
    /// <summary>
    /// FiscalService on the stand-in fiscal printer.
    /// </summary>
    [Collection("Stand-in devices")]
    public class FiscalServiceTests : StandInDeviceTests
    {
        /// <summary>
        /// A single 20% VAT group shared by every product the tests sell.
        /// </summary>
        private static readonly VATModel vat = new VATModel("B", "VAT 20%", 20m);

        /// <summary>
        /// The factory returns a status instead of throwing; the assert message shows the factory's
        /// error. The sale number is set to 1 so that the number checks start from a known value.
        /// </summary>
        private static FiscalService Open(string modelType = "StandInFiscalPrinter")
        {
            var status = FiscalService.Instance(new DeviceTestSettings { Manufacturer = "StandIn", ModelType = modelType }, ECountries.Bulgaria, null);
            Assert.True(status.IsSuccess, status.Error?.Message);
            status.Instance.UniqueSaleNumber = 1;
            return status.Instance;
        }

        /// <summary>
        /// The totals asserted below follow from these lines: Bread 2 × 1.50 = 3.00, Milk 4.00 less
        /// 25% = 3.00, giving 6.00 for both, 3.00 for either one alone.
        /// </summary>
        private static List<SaleProductModel> Goods() => new List<SaleProductModel>
        {
            new SaleProductModel { Id = 1, Name = "Bread", Quantity = 2, Price = 1.50m, VAT = vat },
            new SaleProductModel { Id = 2, Name = "Milk", Quantity = 1, Price = 4.00m, Discount = 25, VAT = vat },
        };

        [Fact]
        public async Task SendFiscalReceipt_PrintsTheSaleAndAdvancesTheSaleNumber()
        {
            using FiscalService fiscal = Open();
            // OddMoney is the change: 10 received minus the 6.00 total leaves 4.
            var receipt = new ReceiptModel { CompanyName = "Shop Ltd", Items = Goods(), ReceivedAmount = 10m, OddMoney = 4m, PaymentType = EPaymentTypes.Cash };

            FiscalExecutionResult result = await fiscal.SendFiscalReceiptAsync(receipt);

            Assert.Null(result.ResultException);
            Assert.Equal(1ul, result.ReceiptNumber);
            Assert.Equal(6.00m, result.TotalReceipt);
            Assert.Equal("ST000001", result.DeviceNumber);
            Assert.Equal(EECCheckTypes.FiscalCheck, result.ReceiptType);
            // The sale number set to 1 in Open moves to 2 after one receipt.
            Assert.Equal(2, (int)fiscal.UniqueSaleNumber);
            // The journal keeps one file per document under the device number, with the receipt
            // number padded to seven digits.
            string printed = File.ReadAllText(DeviceJournal.DocumentPath("ST000001", "receipt-0000001"));
            Assert.Contains("Shop Ltd", printed);
            Assert.Contains("Milk", printed);
            Assert.Contains("TOTAL 6.00", printed);
            Assert.Contains("CASH 10.00", printed);
        }

        [Fact]
        public void PrintRefund_PrintsTheRefundOfTheSale()
        {
            using FiscalService fiscal = Open();
            fiscal.SendFiscalReceipt(new ReceiptModel { Items = Goods(), ReceivedAmount = 6m, PaymentType = EPaymentTypes.Card });

            // The arguments are the refunded lines (Bread only, 3.00), the number of the original
            // receipt, the reason and the sale date.
            FiscalExecutionResult result = fiscal.PrintRefund(Goods().GetRange(0, 1), 1, RefundReasonEnum.GoodsReturn, DateTime.Today);

            Assert.Null(result.ResultException);
            Assert.Equal(EECCheckTypes.RefundCheck, result.ReceiptType);
            // The refund takes the next number after the sale's receipt 1, so sales and refunds
            // share one sequence.
            Assert.Equal(2ul, result.ReceiptNumber);
            Assert.Equal(3.00m, result.TotalReceipt);
            var refund = Assert.IsType<RefundData<ItemPrintData>>(result.ReceiptData);
            Assert.Equal("1", refund.ReceiptNumber);
            Assert.Equal(RefundReasonEnum.GoodsReturn, refund.Reason);
        }

        [Fact]
        public void PrintDailyReportZ_ReportsTheDayAndClosesIt()
        {
            using FiscalService fiscal = Open();
            fiscal.SendFiscalReceipt(new ReceiptModel { Items = Goods(), ReceivedAmount = 6m, PaymentType = EPaymentTypes.Cash });
            fiscal.PrintRefund(Goods().GetRange(1, 1), 1, RefundReasonEnum.MoneyReturn, DateTime.Today);

            FiscalExecutionResult first = fiscal.PrintDailyReportZ();
            FiscalExecutionResult second = fiscal.PrintDailyReportZ();

            Assert.Null(first.ResultException);
            Assert.Equal(EECCheckTypes.DailyReportZ, first.ReceiptType);
            // The first Z report nets the day: the 6.00 sale minus the 3.00 Milk refund gives
            // 3.00; the second finds the day already closed and reports 0 on the next number.
            Assert.Equal(3.00m, first.TotalReceipt);
            Assert.Equal(0m, second.TotalReceipt);
            Assert.Equal(first.ReceiptNumber + 1, second.ReceiptNumber);
        }

        [Fact]
        public void InputMoney_PutsCashInAndOutputMoneyCannotTakeMore()
        {
            using FiscalService fiscal = Open();

            FiscalExecutionResult cashIn = fiscal.InputMoney(50m);
            // 80 exceeds the 50 just put in, so the device refuses; the 20 that follows fits and
            // succeeds.
            FiscalExecutionResult tooMuch = fiscal.OutputMoney(80m);
            FiscalExecutionResult cashOut = fiscal.OutputMoney(20m);

            Assert.Null(cashIn.ResultException);
            Assert.Equal(50m, cashIn.TotalReceipt);
            Assert.Equal(EDeviceErrors.CommandCanNotBeExecuted, Assert.IsType<DeviceException>(tooMuch.ResultException).Error);
            Assert.Null(cashOut.ResultException);
        }

        [Fact]
        public void CommandsTheModelDoesNotSupport_AreRefusedBeforeTheDevice()
        {
            using FiscalService fiscal = Open("PrinterTest");

            Assert.IsType<UnsupportedCommandException>(fiscal.PrintDuplicate().ResultException);
            Assert.IsType<UnsupportedCommandException>(fiscal.CurrentMonthReport().ResultException);
            Assert.Null(fiscal.PrintDailyReportX().ResultException);
        }

        [Fact]
        public void PrinterService_PrintsANonFiscalReceiptOnAReceiptPrinter()
        {
            // A receipt printer is opened through PrinterService rather than FiscalService, here
            // over the "LanTcp" protocol.
            var status = PrinterService.CreateInstance(new DeviceTestSettings { Manufacturer = "StandIn", ModelType = "StandInReceiptPrinter", Protocol = "LanTcp" }, ECountries.Bulgaria, null);
            Assert.True(status.IsSuccess, status.Error?.Message);
            using PrinterService printer = status.Instance;

            FiscalExecutionResult result = printer.PrintNonFiscalReceipt(new ReceiptModel { Items = Goods(), ReceivedAmount = 6m, PaymentType = EPaymentTypes.Card });

            Assert.Null(result.ResultException);
            Assert.Equal(EECCheckTypes.NoFiscalReceipt, result.ReceiptType);
            Assert.Equal(6.00m, result.TotalReceipt);
        }

        [Fact]
        public void Instance_ReportsAnUnknownManufacturer()
        {
            // An unknown manufacturer gives a failed status with InvalidManufacturer instead of an
            // exception.
            var status = FiscalService.Instance(new DeviceTestSettings { Manufacturer = "Nobody", ModelType = "StandInFiscalPrinter" }, ECountries.Bulgaria, null);

            Assert.False(status.IsSuccess);
            Assert.Equal(EDeviceErrors.InvalidManufacturer, Assert.IsType<DeviceException>(status.Error).Error);
        }
    }
}
