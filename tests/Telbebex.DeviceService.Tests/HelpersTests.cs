/*
 * Tests of the device helpers. They cover the full receipt-number format and the parsing of each
 * catalogue connection name into a working communicator. They also cover how
 * ReceiptTemplatesGenerator merges a provider's templates with the defaults, reports invalid ones
 * and picks the bank-note layout by printer model. A small fake provider supplies template lines
 * for one receipt type and counts the invalid-template events it receives.
 */
using System;
using System.Collections.Generic;
using Common.Enums;
using PrinterService.BasePrinterServices;
using PrinterService.Enums;
using PrinterService.Models.Templates;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Interfaces;
using Xunit;

namespace Telbebex.DeviceService.Tests
{
    public class HelpersTests
    {
        /// <summary>
        /// The rows show the padding: "7" becomes "0007", but "X1" and the five-digit "12345" stay
        /// as given; the sale number pads to seven digits, 42 giving "0000042", while the
        /// eight-digit 12345678 is kept whole.
        /// </summary>
        [Theory]
        [InlineData("AB123456", "7", 42ul, "AB123456-0007-0000042")]
        [InlineData("AB123456", "X1", 42ul, "AB123456-X1-0000042")]
        [InlineData("AB123456", "12345", 12345678ul, "AB123456-12345-12345678")]
        public void GetFullReceiptNumber_PadsOperatorAndSaleNumber(string serial, string operatorCode, ulong sale, string expected)
        {
            Assert.Equal(expected, DeviceHelper.GetFullReceiptNumber(serial, operatorCode, sale));
        }

        /// <summary>
        /// Every connection name the fiscal, printer and card-terminal catalogues offer opens a link.
        /// </summary>
        [Theory]
        [InlineData("Com")]
        [InlineData("MCR")]
        [InlineData("Serial")]
        [InlineData("USBBridge")]
        [InlineData("USB")]
        [InlineData("ComPort")]
        [InlineData("LAN")]
        [InlineData("LPT")]
        [InlineData("WiFi")]
        [InlineData("LanTcp")]
        [InlineData("WlanTcp")]
        [InlineData("BluetoothHTML")]
        [InlineData("Wi_Fi")]
        [InlineData("Wi_Fi_LAN")]
        public void CatalogueConnections_Open(string protocol)
        {
            // A name added to any catalogue needs a row here, since each name must both parse and
            // yield a communicator for the same serial and network parameters.
            SupportedCommunicationEnum connection = DeviceHelper.ParseToSupportedCommunication(protocol);

            Assert.True(connection.ValidateConnectionParameters("ttyS0", 9600, "127.0.0.1", 4999));
            Assert.NotNull(connection.CreateComunicator("ttyS0", 9600, "127.0.0.1", 4999));
        }

        [Fact]
        public void ReceiptTemplates_TakeTheProvidersTemplateAndKeepTheDefaultsForTheRest()
        {
            // The provider supplies three Sale lines; the "# comment" line is dropped, leaving a
            // text line and an item line. Return and CashIn have no provider lines, so they keep
            // default layouts: Return matches the default fiscal-check length.
            var provider = new Templates(EECCheckTypes.SalesReceipt, "{PublisherName}", "# comment", "{Item.ItemName} {Item.Price}");
            var defaults = TemplateGenerator.GenerateDefaultTemplateСollection();

            var templates = new ReceiptTemplatesGenerator(SupportedPrintersEnum.StandInFiscalPrinter, provider).GetTemplates();

            Assert.Collection(templates[SupportedDocumentsEnum.Sale],
                line => Assert.Equal(ETemplateLineKinds.Text, line.Kind),
                line => Assert.Equal(ETemplateLineKinds.Item, line.Kind));
            Assert.Equal(defaults[SupportedDocumentsEnum.FiscalCheck].Count, templates[SupportedDocumentsEnum.Return].Count);
            Assert.Equal(defaults[SupportedDocumentsEnum.CashIn].Count, templates[SupportedDocumentsEnum.CashIn].Count);
            Assert.Equal(0, provider.InvalidCount);
        }

        [Fact]
        public void ReceiptTemplates_ReportAnInvalidTemplateAndUseTheDefault()
        {
            // The unclosed brace in the first line makes the provider's template invalid; one
            // event is raised, and the whole template falls back to the default fiscal-check
            // layout.
            var provider = new Templates(EECCheckTypes.SalesReceipt, "{Item.ItemName", "{Payment.Amount} {Item.Price}");
            var defaults = TemplateGenerator.GenerateDefaultTemplateСollection();

            var template = new ReceiptTemplatesGenerator(SupportedPrintersEnum.StandInFiscalPrinter, provider).GetTemplate(EECCheckTypes.SalesReceipt);

            Assert.Equal(1, provider.InvalidCount);
            Assert.Equal(defaults[SupportedDocumentsEnum.FiscalCheck].Count, template.Count);
        }

        [Fact]
        public void ReceiptTemplates_GiveBankNotesThePaySystemLayoutOnlyOnThePaySystemPrinter()
        {
            // A null provider is accepted, and then only the printer model decides the bank-note
            // layout.
            var paySystem = new ReceiptTemplatesGenerator(SupportedPrintersEnum.Epson_TM_T9, null).GetTemplate(EECCheckTypes.BankNote);
            var other = new ReceiptTemplatesGenerator(SupportedPrintersEnum.StandInFiscalPrinter, null).GetTemplate(EECCheckTypes.BankNote);

            Assert.Equal(TemplateGenerator.CreateNonFiscalPaySystemPrinter().Count, paySystem.Count);
            Assert.Equal(TemplateGenerator.GenerateDefaultTemplateСollection()[SupportedDocumentsEnum.NonFiscalCheck].Count, other.Count);
        }

        /// <summary>
        /// A fake provider that returns its lines for one receipt type and an empty list for all
        /// others, so that every other document falls back to its default.
        /// </summary>
        private class Templates : IReceiptProvider
        {
            private readonly EECCheckTypes type;
            private readonly List<string> lines;

            public Templates(EECCheckTypes type, params string[] lines)
            {
                this.type = type;
                this.lines = new List<string>(lines);
                // The fake subscribes to its own event so that each raise the generator makes is
                // counted.
                InvalidTemplate += _ => InvalidCount++;
            }

            // Raised by ReceiptTemplatesGenerator through reflection.
#pragma warning disable CS0067
            public event Action<string> InvalidTemplate;
#pragma warning restore CS0067

            public int InvalidCount { get; private set; }

            public IList<string> GetTemplate(EECCheckTypes receiptType) => receiptType == type ? lines : new List<string>();

            public void InitTemplates()
            {
            }
        }
    }
}
