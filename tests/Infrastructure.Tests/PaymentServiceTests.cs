/*
 * Drives PaymentService through the fiscal printer and card terminal chosen by manufacturer and
 * model settings. Each test builds the service with Open and varies only the fiscal manufacturer,
 * whether a terminal is used and its model. Device documents go to DeviceJournal.Folder, a static
 * that each test instance points at its own temp folder and deletes in Dispose. The settings Fake
 * writes the unique sale number back into the usn field, and the error provider Fake records every
 * device exception in deviceErrors. Tests assert on both of these after the calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Configuration;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using Common.Helpers;
using Infrastructure.Models.BaseModels;
using Infrastructure.Models.Payment;
using Infrastructure.Services.Payment;
using Infrastructure.Services.Payment.Receipts;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    /// <summary>
    /// PaymentService on the printer and PIN-pad stand-ins (which write to a fresh journal folder).
    /// </summary>
    public class PaymentServiceTests : IDisposable
    {
        /// <summary>
        /// The folder name includes a new Guid, so runs never share journal or receipt template
        /// files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "payment-tests-" + Guid.NewGuid().ToString("N"));
        private readonly List<Exception> deviceErrors = new();
        private ulong usn = 40;

        /// <summary>
        /// DeviceJournal.Folder is static, so it is set again for every test instance before the
        /// service is built.
        /// </summary>
        public PaymentServiceTests() => DeviceJournal.Folder = folder;

        /// <summary>
        /// Directory.Delete with recursive true also removes the Receipts subfolder and the device
        /// journals written during the test.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds one settings group from key/value pairs. Dictionary.Add throws on a repeated key,
        /// so each key may appear only once per call.
        /// </summary>
        private static Dictionary<ESettingKeys, ISettingsElement> Group(params (ESettingKeys key, string value)[] values)
        {
            var group = new Dictionary<ESettingKeys, ISettingsElement>();
            foreach (var (key, value) in values)
                group.Add(key, new SettingValue(value));
            return group;
        }

        private PaymentService Open(string fiscalManufacturer, bool terminalIsUsed = false, string terminalModel = "StandIn")
        {
            var fiscal = Group((ESettingKeys.Manufacturer, fiscalManufacturer), (ESettingKeys.ModelType, "StandInFiscalPrinter"), (ESettingKeys.ModelName, ""),
                               (ESettingKeys.Protocol, "LAN"), (ESettingKeys.SerialPort, ""), (ESettingKeys.BaudRate, "0"), (ESettingKeys.IPAddress, "127.0.0.1"),
                               (ESettingKeys.IPPort, ""), (ESettingKeys.Login, "1"), (ESettingKeys.Password, "0000"), (ESettingKeys.OperatorCode, "0001"));
            var terminal = Group((ESettingKeys.POSTerminalIsUsed, terminalIsUsed.ToString()), (ESettingKeys.POSTerminalManufacturer, "StandIn"),
                                 (ESettingKeys.POSTerminalModel, terminalModel), (ESettingKeys.POSTerminalModelString, "Stand-in card terminal"),
                                 (ESettingKeys.POSTerminalProtocol, "LAN"), (ESettingKeys.POSTerminalSerialPort, ""), (ESettingKeys.POSTerminalBaudRate, "0"),
                                 (ESettingKeys.POSTerminalIPAddress, "127.0.0.1"), (ESettingKeys.POSTerminalIPPort, "4100"));
            var company = Group((ESettingKeys.COMPANY_NAME, "Shop Ltd"), (ESettingKeys.COMPANY_CITY, "Sofia"), (ESettingKeys.COMPANY_ADDRESS, "1 Main St"));
            // The Fake answers property getters by their accessor names. The setter keeps the last
            // assigned number in usn, so a test can read the stored unique sale number directly.
            var settings = Fake<ISettingsService>.Create(
                ("get_FiscalSettings", (_, _) => fiscal), ("get_POSTerminalSettings", (_, _) => terminal), ("get_AppSettings", (_, _) => company),
                ("get_UniqueSaleNumber", (_, _) => usn), ("set_UniqueSaleNumber", (_, a) => usn = (ulong)a[0]),
                ("get_Country", (_, _) => ECountries.Bulgaria));
            // Receipt templates are looked up under the test folder. The first fiscal test checks
            // that SalesReceipt.txt exists there after printing.
            var receipts = new ReceiptProvider_FromFile(Fake<IConfigurationService>.Create(("get_ReceiptTemplatesPath", (_, _) => Path.Combine(folder, "Receipts"))));
            return new PaymentService(settings, Fake<ILoggerService>.Create(),
                                             Fake<IOperations>.Create(("GetLastUniqueSaleNumberAsync", (_, _) => Task.FromResult(41UL))),
                                             receipts, new PaymentTypesProvider(),
                                             Fake<IErrorProvider<DeviceErrorDescription>>.Create(("GetDeviceErrorDescription", (_, a) =>
                                             {
                                                 // The third argument of GetDeviceErrorDescription is
                                                 // taken to be the exception, and each call adds one
                                                 // entry to deviceErrors. An empty
                                                 // DeviceErrorDescription is returned.
                                                 deviceErrors.Add((Exception)a[2]);
                                                 return new DeviceErrorDescription();
                                             })));
        }

        /// <summary>
        /// Bread is 2 × 1.50 = 3 and milk is 1 × 4 = 4, so a receipt for the whole order totals 7.
        /// Both lines use VAT code B at 20.
        /// </summary>
        private static IList<IBaseOperationDetails> Order()
        {
            var bread = new OperationItemModel { Qty = 2, Price = 1.50M };
            bread.Item.Id = 1;
            bread.Item.Name = "Bread";
            var milk = new OperationItemModel { Qty = 1, Price = 4M };
            milk.Item.Id = 2;
            milk.Item.Name = "Milk";
            foreach (var line in new[] { bread, milk })
            {
                line.Item.VATGroup.Code = "B";
                line.Item.VATGroup.Value = 20;
            }
            return new List<IBaseOperationDetails> { bread, milk };
        }

        [Fact]
        public async Task PrintReceipt_OnTheFiscalPrinter_PrintsTheSaleAndMovesTheSaleNumberOn()
        {
            using PaymentService service = Open("StandIn");

            // A 10 cash payment covers the order of 7.
            IFiscalResult result = await service.PrintReceiptAsync(Order(), EPaymentTypes.Cash, 10M);

            Assert.True(service.FiscalDeviceInitialized);
            Assert.Null(result.ErrorDescription);
            Assert.Equal(1UL, result.ReceiptNumber);
            Assert.Equal(7M, result.ReceiptAmount);
            Assert.Equal("ST000001", result.FiscalNumber);
            // usn starts at 40 and the operations Fake reports 41 as the last sale number. The
            // test expects 42 both on the result and stored back through set_UniqueSaleNumber.
            Assert.Equal(42UL, result.UniqueSaleNumber);
            Assert.Equal(42UL, usn);
            Assert.Equal("ST000001-0001-0000043", service.ReceiptNumber);
            string printed = File.ReadAllText(DeviceJournal.DocumentPath("ST000001", "receipt-0000001"));
            Assert.Contains("Shop Ltd", printed);
            Assert.Contains("Milk", printed);
            Assert.True(File.Exists(Path.Combine(folder, "Receipts", "SalesReceipt.txt")));
        }

        [Fact]
        public async Task PrintRefundReceipt_OnTheFiscalPrinter_PrintsTheRefundOfTheSale()
        {
            using PaymentService service = Open("StandIn");
            await service.PrintReceiptAsync(Order(), EPaymentTypes.Card, 0M);

            // Only the milk line is refunded, so the amount is 4. The sale printed just before is
            // receipt 1, so the refund becomes receipt 2 and points back to receipt 1.
            IFiscalResult result = await service.PrintRefundReceiptAsync(Order().Skip(1).ToList(), "ST000001", "50000001", "0001", 1, DateTime.Today, ERefundReasons.GoodsReturn);

            var refund = Assert.IsAssignableFrom<IRefundFiscalResult>(result);
            Assert.Null(refund.ErrorDescription);
            Assert.Equal(EECCheckTypes.RefundCheck, refund.ReceiptType);
            Assert.Equal(2UL, refund.ReceiptNumber);
            Assert.Equal(1UL, refund.RefundReceiptNumber);
            Assert.Equal(4M, refund.ReceiptAmount);
            Assert.Equal(ERefundReasons.GoodsReturn, refund.RefundReason);
        }

        [Fact]
        public async Task DepositeCashAndZReport_OnTheFiscalPrinter_PutTheCashInAndCloseTheDay()
        {
            using PaymentService service = Open("StandIn");

            // The double 25.5 comes back as 25.5M. The Z report journal that follows shows it as
            // "In drawer 25.50".
            IFiscalResult deposit = await service.DepositeCashAsync(25.5);
            IFiscalResult zReport = await service.PrintDailyReportZAsync();

            Assert.Null(deposit.ErrorDescription);
            Assert.Equal(25.5M, deposit.ReceiptAmount);
            Assert.Null(zReport.ErrorDescription);
            Assert.Equal(EECCheckTypes.DailyReportZ, zReport.ReceiptType);
            Assert.Contains("In drawer 25.50", File.ReadAllText(DeviceJournal.DocumentPath("ST000001", "z-report-0001")));
        }

        [Fact]
        public async Task WithoutAFiscalDevice_NoFiscalNumbersTheReceiptAndReportsNeedTheDevice()
        {
            using PaymentService service = Open(string.Empty);

            // With an empty manufacturer the sale is still numbered 42 and has no error, but the Z
            // report fails because it needs the device.
            IFiscalResult receipt = await service.PrintReceiptAsync(Order(), EPaymentTypes.Cash, 10M);
            IFiscalResult zReport = await service.PrintDailyReportZAsync();

            Assert.False(service.FiscalDeviceInitialized);
            Assert.Null(receipt.ErrorDescription);
            Assert.Equal(42UL, receipt.ReceiptNumber);
            Assert.Equal(7M, receipt.ReceiptAmount);
            Assert.NotNull(zReport.ErrorDescription);
            // An empty manufacturer is not reported as a device error, unlike the unknown one in
            // the next test.
            Assert.Empty(deviceErrors);
        }

        [Fact]
        public async Task WithAnUnknownFiscalDevice_TheErrorIsReportedAndNoFiscalIsUsed()
        {
            using PaymentService service = Open("NoSuchMaker");

            // The receipt is still numbered 42 without the device, and the failed device setup
            // shows up as exactly one entry in deviceErrors.
            Assert.Equal(42UL, (await service.PrintReceiptAsync(Order(), EPaymentTypes.Cash, 10M)).ReceiptNumber);
            Assert.False(service.FiscalDeviceInitialized);
            Assert.Single(deviceErrors);
        }

        [Fact]
        public async Task PayByCard_OnThePinPad_TakesTheAmountAndReportsARefusal()
        {
            using PaymentService service = Open(string.Empty, terminalIsUsed: true);

            // A positive amount succeeds on the terminal, while an amount of zero comes back with
            // an ErrorDescription.
            IPOSTerminalResult payment = await service.PayByCardAsync(12.34M);
            IPOSTerminalResult refused = await service.PayByCardAsync(0M);

            Assert.True(service.POSTerminalInitialized);
            Assert.Null(payment.ErrorDescription);
            Assert.True(payment.IsSucceed);
            Assert.NotNull(refused.ErrorDescription);
        }

        [Fact]
        public async Task WithAnAbsentPinPad_TheErrorIsReportedAndTheCardIsTakenOutside()
        {
            using PaymentService service = Open(string.Empty, terminalIsUsed: true, terminalModel: "NoSuchTerminal");

            // Without a terminal the card is taken outside the program.
            Assert.True((await service.PayByCardAsync(12.34M)).IsSucceed);
            Assert.False(service.POSTerminalInitialized);
            Assert.Single(deviceErrors);
        }
    }
}
