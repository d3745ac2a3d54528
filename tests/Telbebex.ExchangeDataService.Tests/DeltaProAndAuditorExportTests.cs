/*
 * Tests of the two exports in ExchangeData. ExportToDeltaProAsync is checked for its
 * pipe-separated document row, its extra cash-payment row and its refusal of an operation type it
 * cannot book. ExportToAuditorAsync is checked on a complete audit model for its XML elements and
 * formatting, and on copies with one field broken for the exceptions it throws. The model's own
 * setters are also checked for the year, month and total rules.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService;
using Telbebex.ExchangeDataService.Exceptions;
using Telbebex.ExchangeDataService.Models.Auditor;
using Telbebex.ExchangeDataService.Models.DeltaPro;
using Xunit;

namespace Telbebex.ExchangeDataService.Tests
{
    /// <summary>
    /// Delta Pro text and NAP audit XML exports.
    /// </summary>
    public class DeltaProAndAuditorExportTests
    {
        /// <summary>
        /// A purchase invoice row shared by the export tests; only the operation type and sum vary.
        /// </summary>
        private static OperationRowModel PurchaseRow(EOperTypes operType, decimal sum) => new OperationRowModel
        {
            OperType = operType,
            Acct = 7,
            Date = new DateTime(2024, 3, 5),
            DocumentNumber = 42,
            DocumentDate = new DateTime(2024, 3, 4),
            DocumentType = EDocumentTypes.Invoice,
            TransactionSum = sum,
            TransactionVATSum = 205.75m,
            TransactionVatValue = 0.2m,
            PartnerName = "Supplier",
            PartnerTaxNumber = "123456789"
        };

        [Fact]
        public async Task ExportToDeltaPro_WritesDocumentRowAndCashPaymentRow()
        {
            var operations = new OperationModel();
            // PaymentInCash is what adds the second, cash-payment row to the output.
            var item = new OperationItemModel { PaymentInCash = 1234.5m };
            item.Operation.Add(PurchaseRow(EOperTypes.Purchase, 1234.5m));
            operations.Add(item);

            // Splitting on '\n' with RemoveEmptyEntries drops the empty piece a trailing newline
            // would leave, so exactly two rows remain.
            string[] rows = (await ExchangeData.ExportToDeltaProAsync(operations)).Split('\n', StringSplitOptions.RemoveEmptyEntries);

            Assert.Equal(2, rows.Length);
            string[] document = rows[0].Split('|');
            Assert.Equal(16, document.Length);
            // Goods purchase, invoice date, 10-digit number, "Ф-ра", sum, purchase with full tax credit.
            Assert.Equal(new[] { "1", "04.03.2024", "0000000042", "Ф-ра", "1234.50", "12", "Supplier" }, document.Take(7));
            // The last of the 16 fields carries the row's VAT sum, taken from TransactionVATSum.
            Assert.Equal("205.75", document[15]);
            string[] cash = rows[1].Split('|');
            // Payment to the provider, internal turnover, no VAT.
            Assert.Equal(new[] { "9", "1234.50", "8" }, new[] { cash[0], cash[4], cash[5] });
            // The cash row's description is fixed text, and its VAT field is zero.
            Assert.Equal("Плащане в брой", cash[13]);
            Assert.Equal("0.00", cash[15]);
        }

        [Fact]
        public async Task ExportToDeltaPro_RejectsOperationTypeItCannotBook()
        {
            var operations = new OperationModel();
            var item = new OperationItemModel();
            item.Operation.Add(PurchaseRow(EOperTypes.StockTaking, 10m));
            operations.Add(item);

            // StockTaking has no booking in this export, so the whole export throws instead of
            // skipping the row.
            await Assert.ThrowsAsync<NonSupportedOperTypeException>(() => ExchangeData.ExportToDeltaProAsync(operations));
        }

        /// <summary>
        /// ULongToStringFormat pads to a fixed width, so Number(2, 3) writes "03", as the mon
        /// element below shows.
        /// </summary>
        private static ULongToStringFormat Number(int digits, ulong value)
        {
            var number = new ULongToStringFormat(digits);
            number.SetNewValue(value);
            return number;
        }

        private static AuditorModel ValidAudit()
        {
            var audit = new AuditorModel
            {
                TaxNumber = "831642181",
                UniqueShopNumber = "RF0000001",
                ShopType = EOnlineShopTypes.OwnShop,
                DomainName = "shop.example",
                CreationDate = new DateTime(2024, 4, 1),
                Month = Number(2, 3),
                Year = Number(4, 2024),
                TotalSumRefund = 0m
            };
            // Object initializers assign in written order, so Sum and VATSum are set before
            // TotalSum, whose setter requires 10 + 2 = 12.
            var operation = new Operation
            {
                Acct = 15,
                AcctDate = new DateTime(2024, 3, 10),
                DocumentNumber = 15,
                DocumentDate = new DateTime(2024, 3, 10),
                Sum = 10m,
                Discount = 0m,
                VATSum = 2m,
                TotalSum = 12m,
                PaymentMethod = EPaymentTypes.Cash
            };
            // The product line matches the order: 2 × 5 = 10, with VAT of 2.
            operation.Products.Add(new Goods { Name = "Tea", Quantity = 2m, Price = 5m, VATRate = 20, TotalVATValue = 2m, Sum = 10m });
            audit.Operations.Add(operation);
            return audit;
        }

        [Fact]
        public async Task ExportToAuditor_WritesNapAuditFile()
        {
            XElement audit = XElement.Parse(await ExchangeData.ExportToAuditorAsync(ValidAudit()));

            Assert.Equal("audit", audit.Name.LocalName);
            Assert.Equal("831642181", (string)audit.Element("eik"));
            Assert.Equal("1", (string)audit.Element("e_shop_type"));
            Assert.Equal("2024-04-01", (string)audit.Element("creation_date"));
            Assert.Equal("03", (string)audit.Element("mon"));
            Assert.Equal("2024", (string)audit.Element("god"));
            XElement order = audit.Element("order").Element("orderenum");
            // Document number 15 is padded to ten digits.
            Assert.Equal("0000000015", (string)order.Element("ord_n"));
            Assert.Equal("2024-03-10", (string)order.Element("ord_d"));
            Assert.Equal("12.00", (string)order.Element("ord_total2"));
            // NAP payment code 3 is cash.
            Assert.Equal("3", (string)order.Element("paym"));
            Assert.Equal("Tea", (string)order.Element("art").Element("artenum").Element("art_name"));
        }

        [Fact]
        public async Task ExportToAuditor_RefusesIncompleteData()
        {
            // Each case starts from a fresh ValidAudit, so only the field under test is wrong.
            AuditorModel noShopNumber = ValidAudit();
            noShopNumber.UniqueShopNumber = string.Empty;
            await Assert.ThrowsAsync<UniqueOnlineShopNumberIsEmptyException>(() => ExchangeData.ExportToAuditorAsync(noShopNumber));

            AuditorModel unknownShopType = ValidAudit();
            // 9 is cast to the enum even though it is not a defined value, which is the case the
            // export must reject.
            unknownShopType.ShopType = (EOnlineShopTypes)9;
            await Assert.ThrowsAsync<InvalidOnlineShopTypeException>(() => ExchangeData.ExportToAuditorAsync(unknownShopType));

            AuditorModel noDomain = ValidAudit();
            noDomain.DomainName = null;
            await Assert.ThrowsAsync<DomainNameIsEmptyException>(() => ExchangeData.ExportToAuditorAsync(noDomain));

            AuditorModel noTaxNumber = ValidAudit();
            noTaxNumber.TaxNumber = string.Empty;
            await Assert.ThrowsAsync<TaxNumberIsEmptyException>(() => ExchangeData.ExportToAuditorAsync(noTaxNumber));

            // A year never set counts as before 2020.
            var noYear = new AuditorModel { TaxNumber = "1", UniqueShopNumber = "1", ShopType = EOnlineShopTypes.OwnShop, DomainName = "d" };
            await Assert.ThrowsAsync<NotSupportedBeforeThisYearException>(() => ExchangeData.ExportToAuditorAsync(noYear));
        }

        [Fact]
        public void Auditor_RejectsYearBefore2020AndMonthOutOfRange()
        {
            var audit = new AuditorModel();

            // Assert.Throws matches the exact type, so the setters must throw Exception itself,
            // not a subclass; 2019 is below the minimum year and 13 is past the last month.
            Assert.Throws<Exception>(() => audit.Year = Number(4, 2019));
            Assert.Throws<Exception>(() => audit.Month = Number(2, 13));
        }

        [Fact]
        public void Auditor_OrderTotalMustBeSumPlusVat()
        {
            var operation = new Operation { Sum = 10m, VATSum = 2m };

            // 12.01 differs from Sum 10 plus VATSum 2, so the setter throws.
            Assert.Throws<Exception>(() => operation.TotalSum = 12.01m);
        }
    }
}
