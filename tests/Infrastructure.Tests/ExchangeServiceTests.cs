/*
 * Runs ExchangeService against a temporary database for exports and for imports from files in the
 * system temp folder. The exports are NAP XML, pipe-separated DeltaPro rows and a WarehousePro
 * model. Create wires the service to fresh repositories and a ModelsService and registers the
 * item-codes repository in Splat's global Locator. It also adds each ExchangeDataStatus message to
 * the caller's list, which the tests read for refusals. Export tests seed operations and check the
 * text produced. Import tests write a file, call SaveImportedData, and read the stored items,
 * partners and operations back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Settings;
using DataBase.Entities;
using DataBase.Repositories;
using Infrastructure.Services.Exchange;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.Models;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService;
using Telbebex.ExchangeDataService.Enums;
using Telbebex.ExchangeDataService.Models.WarehousePro;
using Xunit;

namespace Infrastructure.Tests
{
    public class ExchangeServiceTests
    {
        /// <summary>Adds an operation whose lines are (item id, quantity, price with VAT).</summary>
        internal static async Task AddOperation(TempDatabase db, long acct, DateTime date, EOperTypes type, EPaymentTypes payment, params (int item, decimal qty, decimal price)[] lines)
        {
            var operation = new OperationHeader { OperType = type, Acct = acct, Date = date, PaymentType = payment, Partner = new Partner { Id = 1 } };
            operation.Details.AddRange(lines.Select(l => new OperationDetails { Item = new Item { Id = l.item }, Qty = l.qty, Price = l.price, Amount = l.qty * l.price }));
            await new OperationHeaderRepository(db.Options).AddOperationAsync(operation);
        }

        /// <summary>Adds an item of VAT group Г (9 %); its id.</summary>
        internal static Task<int> AddNinePercentItem(TempDatabase db) => new ItemRepository(db.Options).AddItemAsync(new Item
        {
            Name = "Bread", Barcode = "4006381333931", Measure = "pcs.", Group = new ItemsGroup { Id = 1 }, VATGroup = new VATGroup { Id = 4 }
        });

        private static ExchangeService Create(TempDatabase db, Dictionary<ESettingKeys, ISettingsElement> settings, List<string> status, ISearchService search = null)
        {
            // Splat's Locator is process-wide. Each Create therefore registers a repository for
            // this test's own database as the latest IItemsCodesRepository.
            Locator.CurrentMutable.RegisterConstant<IItemsCodesRepository>(new ItemsCodesRepository(db.Options));
            var models = new ModelsService(new OperationHeaderRepository(db.Options), new ItemRepository(db.Options), new ItemsGroupRepository(db.Options),
                new VATsRepository(db.Options), new PartnerRepository(db.Options), new PartnersGroupRepository(db.Options),
                new PaymentTypesRepository(db.Options), Doubles.Translator(), null, new EventsAggregator());
            // The search service is null unless a test passes one; here only the catalogue import
            // test does.
            var service = new ExchangeService(Doubles.Settings(settings), new ExchangesRepository(db.Options), search, new OperationHeaderRepository(db.Options),
                new VATsRepository(db.Options), new PaymentTypesRepository(db.Options), Doubles.Translator(), null, new ItemRepository(db.Options),
                new PartnerRepository(db.Options), new ItemsGroupRepository(db.Options), new PartnersGroupRepository(db.Options), models, null);
            service.ExchangeDataStatus += status.Add;
            return service;
        }

        /// <summary>
        /// Complete shop data for the NAP rules: tax number, shop number, shop type and domain
        /// name.
        /// </summary>
        private static Dictionary<ESettingKeys, ISettingsElement> ShopSettings() => new()
        {
            { ESettingKeys.COMPANY_TAXNUMBER, new SettingValue("831642181") },
            { ESettingKeys.OnlineShopNumber, new SettingValue("RF0000001") },
            { ESettingKeys.OnlineShopType, new SettingValue("1") },
            { ESettingKeys.OnlineShopDomainName, new SettingValue("shop.example") }
        };

        [Fact]
        public async Task TwoSalesAreExportedToNapAndDeltaProAndTheExportIsRecorded()
        {
            using var db = new TempDatabase();
            int bread = await AddNinePercentItem(db);
            // A cash sale of 2 × 12 = 24 on item 1 and a card sale of 1 × 10.90 on the 9 % item.
            await AddOperation(db, 1, new DateTime(2024, 3, 1, 10, 0, 0), EOperTypes.Sale, EPaymentTypes.Cash, (1, 2m, 12m));
            await AddOperation(db, 2, new DateTime(2024, 3, 2, 11, 0, 0), EOperTypes.Sale, EPaymentTypes.Card, (bread, 1m, 10.90m));
            ExchangeService service = Create(db, ShopSettings(), new List<string>());
            DateTime from = new(2024, 3, 1), to = new(2024, 3, 31);

            // ord_n is the operation's Acct padded to ten digits, and ord_total2 is its total with
            // two decimals.
            string nap = await service.GetDataForExportAsync(EExchanges.NAP, 0, 0, from, to, "NAP", "key");
            Assert.Contains("<ord_n>0000000001</ord_n>", nap);
            Assert.Contains("<ord_total2>24.00</ord_total2>", nap);
            Assert.Contains("<ord_n>0000000002</ord_n>", nap);
            Assert.Contains("<ord_total2>10.90</ord_total2>", nap);

            // Splits the text into lines, dropping empty ones; each line is one pipe-separated
            // row.
            string[] deltaPro = (await service.GetDataForExportAsync(EExchanges.Telbebex, 0, 0, from, to, "DeltaPro", "key")).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            // The cash sale gets its VAT row and a cash payment row; the card sale only its VAT row.
            Assert.Equal(3, deltaPro.Length);
            // The last field is the VAT part of the total. 24.00 × 20 / 120 = 4.00 matches a 20 %
            // rate for item 1, and 10.90 × 9 / 109 = 0.90 for the 9 % item.
            Assert.Contains(deltaPro, r => r.Contains("|0000000001|") && r.Contains("|24.00|") && r.EndsWith("|4.00"));
            Assert.Contains(deltaPro, r => r.Contains("|0000000002|") && r.Contains("|10.90|") && r.EndsWith("|0.90"));

            // Only NAP exchanges are looked up, and one record shows that the successful NAP
            // export was logged.
            Assert.Single(await new ExchangesRepository(db.Options).GetExchangesAsync((int)EExchanges.NAP, from, to, 0, 0));
        }

        [Fact]
        public async Task NapExportBefore2020OrWithoutShopDataIsRefused()
        {
            using var db = new TempDatabase();
            await AddOperation(db, 1, new DateTime(2019, 12, 2), EOperTypes.Sale, EPaymentTypes.Cash, (1, 1m, 5m));
            await AddOperation(db, 2, new DateTime(2024, 3, 1), EOperTypes.Sale, EPaymentTypes.Cash, (1, 1m, 5m));
            var status = new List<string>();

            // Both refusals give the InvalidData result: one for a period before 2020 with full
            // settings, one for a valid month with no shop data.
            Assert.Equal(ExchangeService.InvalidData, await Create(db, ShopSettings(), status)
                .GetDataForExportAsync(EExchanges.NAP, 0, 0, new DateTime(2019, 12, 1), new DateTime(2019, 12, 31), "NAP", "key"));
            Assert.Equal(ExchangeService.InvalidData, await Create(db, new(), status)
                .GetDataForExportAsync(EExchanges.NAP, 0, 0, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "NAP", "key"));
            // Both refusals report a message starting with msgInvalidExportData through the shared
            // status list, and neither records an exchange.
            Assert.Equal(2, status.Count(s => s.StartsWith("msgInvalidExportData")));
            Assert.Empty(await new ExchangesRepository(db.Options).GetExchangesAsync((int)EExchanges.NAP, DateTime.MinValue, DateTime.MaxValue, 0, 0));
        }

        [Fact]
        public async Task WarehouseProImportAddsItsItemsPartnersAndSalesAndRefusesAnUnsupportedOperation()
        {
            using var db = new TempDatabase();
            var status = new List<string>();
            ExchangeService service = Create(db, new(), status);
            // A unique file name keeps runs apart, and the finally block deletes the file whether
            // the import passes or throws.
            string file = Path.Combine(Path.GetTempPath(), $"import-{Guid.NewGuid():N}.xml");
            try
            {
                // The file is written by the library's own WarehousePro writer, so the import
                // reads exactly what that writer produces.
                File.WriteAllText(file, await ExchangeData.ExportInWarehouseProFormatAsync(WarehouseFile(EOperTypes.Purchase)));
                await service.SaveImportedData(EExchanges.SkladPro, file);
                // A purchase is refused as an unsupported operation type, and even its product is
                // not saved.
                Assert.Contains(status, s => s.StartsWith("msgImportErrorNonSupportedOperType"));
                Assert.Null(await new ItemRepository(db.Options).GetItemByBarcodeAsync("5901234123457"));

                File.WriteAllText(file, await ExchangeData.ExportInWarehouseProFormatAsync(WarehouseFile(EOperTypes.Sale)));
                // The same data with a sale is accepted.
                await service.SaveImportedData(EExchanges.SkladPro, file);
            }
            finally
            {
                File.Delete(file);
            }

            var tea = await new ItemRepository(db.Options).GetItemByBarcodeAsync("5901234123457");
            Assert.Equal("Tea", tea.Name);
            // The item's price is the retail price 2 from the file, and the sale's amount below is
            // 1.5 × 2 = 3.
            Assert.Equal(2m, new OperationHeaderRepository(db.Options).GetItemPrice(tea.Id));
            // The imported partner is found by its tax number as the key.
            Assert.Equal("Client Ltd", (await new PartnerRepository(db.Options).GetPartnerByKeyAsync("831642181")).Name);
            var sale = (await new OperationHeaderRepository(db.Options).GetOperationsAsync(DateTime.MinValue, DateTime.MaxValue, 0, 0)).Single(o => o.OperType == EOperTypes.Sale);
            Assert.Equal(EOperTypes.Sale, sale.OperType);
            Assert.Equal(3m, sale.Amount);
            Assert.Equal("Client Ltd", sale.Partner.Name);
        }

        [Fact]
        public async Task WarehouseProExportTakesASaleOfTheCommonItemToTheDefaultPartnerAndItsCustomerlessRefund()
        {
            using var db = new TempDatabase();
            var operations = new OperationHeaderRepository(db.Options);
            // Acct 1 is a sale and Acct 2 a refund of the same item. Both share one USN and device
            // serial, and each receipt number equals its Acct.
            foreach ((EOperTypes type, long acct) in new[] { (EOperTypes.Sale, 1L), (EOperTypes.Refund, 2L) })
            {
                // The sale screens give a sale without a chosen customer the default partner (the base record, no tax data).
                var operation = new OperationHeader { OperType = type, Acct = acct, Date = new DateTime(2024, 3, 1, 10, 0, 0), PaymentType = EPaymentTypes.Cash,
                    USN = "ST000001-0001-0000001", ReceiptNumber = acct, FiscalDeviceSerialNumber = "ST000001", Partner = type == EOperTypes.Sale ? new Partner { Id = 1 } : null };
                operation.Details.Add(new OperationDetails { Item = new Item { Id = 1 }, Qty = 1m, Price = 3.5m, Amount = 3.5m });
                await operations.AddOperationAsync(operation);
            }

            var company = new Dictionary<ESettingKeys, ISettingsElement>
            {
                { ESettingKeys.COMPANY_NAME, new SettingValue("Sample Trade Ltd") }, { ESettingKeys.COMPANY_PRINCIPAL, new SettingValue("Ivan Petrov") },
                { ESettingKeys.COMPANY_CITY, new SettingValue("Sofia") }, { ESettingKeys.COMPANY_ADDRESS, new SettingValue("12 Sample Street") },
                { ESettingKeys.COMPANY_TAXNUMBER, new SettingValue("831642181") }, { ESettingKeys.COMPANY_VATNUMBER, new SettingValue("BG831642181") }
            };
            // The company settings supply the data that the sale's partner carries in the export.
            string data = await Create(db, company, new List<string>()).GetDataForExportAsync(EExchanges.EDelta, 0, 0, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "Warehouse", "key");

            ExchangeDataModel exported = data.DeserializeData<ExchangeDataModel>();
            Assert.Equal("1", exported.Subjects.Products.Single().Barcode);
            // The sale's partner is exported under the company name from the settings.
            Assert.Equal("Sample Trade Ltd", exported.Subjects.Partners.Single(p => p.Id == exported.Operations[0].PartnerId).Name);
            // The refund carries RefundData whose Acct is 1, the number of the sale.
            Assert.Equal(1UL, (ulong)exported.Operations[1].RefundData.Acct);
        }

        [Fact]
        public async Task OtherAppImportNamesANewPartnerFromTheCatalogueAndGivesANewItemTheNextCode()
        {
            using var db = new TempDatabase();
            var status = new List<string>();
            // GetPartnerData returns a partner only for this tax number and null for any other.
            var search = Fake<ISearchService>.Create(("GetPartnerData", (_, a) => Task.FromResult<IPartner>(
                (string)a[0] == "831642181" ? new Infrastructure.Models.BaseModels.PartnerModel { Name = "Sample Trade Ltd" } : null)));
            string file = Path.Combine(Path.GetTempPath(), $"import-{Guid.NewGuid():N}.txt");
            try
            {
                // One semicolon-separated line whose last field is the partner's tax number. The
                // partner is stored under the name the search returns.
                File.WriteAllText(file, "1;Green tea;2;2.50;831642181\n");
                await Create(db, new(), status, search).SaveImportedData(EExchanges.MIDeltaPro, file);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal("Sample Trade Ltd", (await new PartnerRepository(db.Options).GetPartnerByKeyAsync("831642181")).Name);
            // The new item is found by its name, and its Code is "2".
            Assert.Equal("2", (await new ItemRepository(db.Options).GetItemByKeyAsync("Green tea")).Code);
        }

        /// <summary>
        /// Builds an exchange model with one partner, one VAT group, one product and a main
        /// currency. Its single operation sells 1.5 units of product 1 at 2 to partner 1.
        /// </summary>
        private static ExchangeDataModel WarehouseFile(EOperTypes operType)
        {
            // Only the operation type varies between the two imports that use this model.
            var operation = new OperationModel { Acct = 7, DateOpened = new DateTime(2024, 5, 6, 10, 20, 30), OperType = operType, PartnerId = 1 };
            operation.Products.Add(new OperationProductModel { ProductId = 1, Price = 2m, Qtty = 1.5 });
            return new ExchangeDataModel
            {
                ApplicationDescription = new ExchangeApplicationModel { ApplicationName = "Warehouse", ApplicationKey = "key-1" },
                Subjects = new Subjects
                {
                    Partners = new List<PartnerModel>
                    {
                        new PartnerModel { Id = 1, Name = "Client Ltd", Principal = "Owner", TaxNumber = "831642181", VATNumber = "BG831642181",
                            Address = new AddressModel { City = "Sofia", Address = "1 Vitosha Blvd" } }
                    },
                    VATs = new List<VATModel> { new VATModel { Id = 1, Name = "Б", Rate = 20 } },
                    Products = new List<ProductModel>
                    {
                        new ProductModel { Id = 1, Name = "Tea", Barcode = "5901234123457", Measure = "pcs", PurchasePrice = 1m, SalePrices = new SalePriceModel { RetailPrice = 2m }, VATGroupId = 1 }
                    },
                    Currencies = new Currencies { MainCurrency = new MainCurrencyModel { Abbreviature = "BGN" } }
                },
                Operations = new List<OperationModel> { operation }
            };
        }
    }
}
