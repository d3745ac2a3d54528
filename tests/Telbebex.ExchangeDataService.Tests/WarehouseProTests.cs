/*
 * Round-trips an exchange model through ExchangeData. Sample builds one consistent model in which
 * every id resolves: one object, partner, user, VAT group, product, batch and payment method. It
 * holds a sale with payment, receipt and document, and a refund that points at the sale by Acct.
 * The export is validated against the schema from GetImportSchema and imported back through a temp
 * file. Mutated copies of Sample check that export throws a specific exception and that import
 * reports problems in DeserializeStatus and ValidateStatus rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Telbebex.CommonLibrary.Enums;
using Telbebex.ExchangeDataService;
using Telbebex.ExchangeDataService.Enums;
using Telbebex.ExchangeDataService.Exceptions;
using Telbebex.ExchangeDataService.Models.WarehousePro;
using Xunit;

namespace Telbebex.ExchangeDataService.Tests
{
    /// <summary>
    /// Warehouse Pro XML export and import, and the import schemas.
    /// </summary>
    public class WarehouseProTests
    {
        /// <summary>
        /// Has a non-zero time of day, so the round trip shows that DateOpened keeps its time part.
        /// </summary>
        private static readonly DateTime opened = new DateTime(2024, 5, 6, 10, 20, 30);

        /// <summary>
        /// Every id defaults to 1 to match the single entries in Sample's lists. partnerId lets a
        /// test point at a partner that does not exist. Qtty 1.5 checks that fractional quantities
        /// survive.
        /// </summary>
        private static OperationModel Operation(ulong acct, EOperTypes operType, int partnerId = 1)
        {
            var operation = new OperationModel { Acct = acct, DateOpened = opened, OperType = operType, PartnerId = partnerId, ObjectId = 1, UserId = 1 };
            operation.Products.Add(new OperationProductModel { ProductId = 1, Price = 2m, Qtty = 1.5, BatchId = 1 });
            return operation;
        }

        private static ExchangeDataModel Sample()
        {
            var address = new AddressModel { City = "Sofia", Address = "1 Vitosha Blvd" };
            // Acct 10 is what the refund refers to. The payment and receipt sum of 3 equals price
            // 2 times quantity 1.5.
            OperationModel sale = Operation(10, EOperTypes.Sale);
            sale.PaymentDetails = new PaymentModel
            {
                Payments = { new PaymentDescriptionModel { PaymentId = 1, PaymentSum = 3m } },
                ReceiptData = new Receipt
                {
                    ReceiptNumber = 1, ReceiptDate = opened, ReceiptType = EECCheckTypes.SalesReceipt,
                    FiscalPrinterSerialNumber = "DT000001", UniqueSaleNumber = "DT000001-0001-0000001", ReceiptSum = 3m
                }
            };
            sale.Documents = new List<DocumentModel>
            {
                new DocumentModel
                {
                    // Only the date part is set; the DocumentModel setter keeps its day.month.year
                    // format, and the import is expected to return the same date.
                    DocumentNumber = "0000000001", DocumentDate = opened.Date, DocumentType = EDocumentTypes.Invoice, RecipientName = "Client",
                    RecipientTaxNumber = "831642181", DocumentCreatorName = "Cashier", DealReason = "Sale", DealDescription = "Tea", DealPlace = "Sofia"
                }
            };
            OperationModel refund = Operation(11, EOperTypes.RefundSale);
            // The refund names the sale by Acct and type; export looks it up, so changing Acct to
            // 99 later makes it fail.
            refund.RefundData = new RefundModel { Acct = 10UL, OperType = EOperTypes.Sale };

            return new ExchangeDataModel
            {
                ApplicationDescription = new ExchangeApplicationModel { ApplicationName = "POS", ApplicationKey = "key-1" },
                Subjects = new Subjects
                {
                    Company = new CompanyModel { Name = "Shop", Principal = "Owner", TaxNumber = "831642181", VATNumber = "BG831642181", Address = address },
                    Objects = new List<ObjectModel> { new ObjectModel { Id = 1, Name = "Store" } },
                    Partners = new List<PartnerModel> { new PartnerModel { Id = 1, Name = "Client", Principal = "Client", TaxNumber = "831642181", VATNumber = "BG831642181", Address = address } },
                    Users = new List<UserModel> { new UserModel { Id = 1, Name = "Cashier" } },
                    VATs = new List<VATModel> { new VATModel { Id = 1, Name = "A", Rate = 20 } },
                    Products = new List<ProductModel> { new ProductModel { Id = 1, Name = "Tea", Barcode = "5901234123457", Measure = "pcs", PurchasePrice = 1m, SalePrices = new SalePriceModel { RetailPrice = 2m }, VATGroupId = 1 } },
                    Batchs = new List<BatchModel> { new BatchModel { Id = 1, SerialNumber = "B1", Location = "Shelf 1", ProductionDate = new DateTime(2024, 1, 2), EndDate = new DateTime(2025, 1, 2) } },
                    Balances = new List<BalanceModel> { new BalanceModel { ObjectId = 1, ProductId = 1, Quantity = 5, Price = 1m, BatchId = 1 } },
                    PaymentMethods = new List<PaymentMethodModel> { new PaymentMethodModel { Id = 1, Name = "Cash", PaymentType = EPaymentTypes.Cash } },
                    Currencies = new Currencies { MainCurrency = new MainCurrencyModel { Abbreviature = "BGN" } }
                },
                Operations = new List<OperationModel> { sale, refund }
            };
        }

        /// <summary>
        /// Compile makes a broken schema fail here rather than during validation.
        /// </summary>
        private static XmlSchemaSet Schema(EExchanges exchange)
        {
            var schemas = new XmlSchemaSet();
            // A null target namespace means the namespace declared inside the schema text is used.
            schemas.Add(null, XmlReader.Create(new StringReader(ExchangeData.GetImportSchema(exchange))));
            schemas.Compile();
            return schemas;
        }

        /// <summary>
        /// Import reads from a path, so the text goes through a temp file that is deleted even if
        /// the import throws.
        /// </summary>
        private static async Task<ExchangeDataModel> Import(string text)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                return await ExchangeData.ImportFromWarehouseProAsync(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task Export_IsValidByItsSchemaAndImportsBack()
        {
            string xml = await ExchangeData.ExportInWarehouseProFormatAsync(Sample());
            // Batch dates are written in day.month.year form.
            Assert.Contains("<EndDate>02.01.2025</EndDate>", xml);
            XDocument document = XDocument.Parse(xml);
            // The handler rethrows, so any schema error fails the test. addSchemaInfo lets the
            // root's validity be read on the next line.
            document.Validate(Schema(EExchanges.SkladPro), (_, e) => throw e.Exception, addSchemaInfo: true);
            Assert.Equal(XmlSchemaValidity.Valid, document.Root.GetSchemaInfo().Validity);

            ExchangeDataModel model = await Import(xml);

            Assert.True(model.DeserializeStatus.IsSuccess);
            Assert.True(model.ValidateStatus.IsSuccess);
            Assert.Equal("key-1", model.ApplicationDescription.ApplicationKey);
            OperationModel sale = model.Operations[0];
            // The imported fields are serializer wrapper types, read through explicit casts.
            Assert.Equal(opened, (DateTime)sale.DateOpened);
            Assert.Equal(EOperTypes.Sale, (EOperTypes)sale.OperType);
            Assert.Equal(1.5, sale.Products[0].Qtty);
            Assert.Equal(EECCheckTypes.SalesReceipt, (EECCheckTypes)sale.PaymentDetails.ReceiptData.ReceiptType);
            Assert.Equal(opened.Date, (DateTime)sale.Documents[0].DocumentDate);
            Assert.Equal(10UL, (ulong?)model.Operations[1].RefundData.Acct);
            Assert.Equal(new DateTime(2025, 1, 2), (DateTime)model.Subjects.Batchs[0].EndDate);
            Assert.Equal(EPaymentTypes.Cash, (EPaymentTypes)model.Subjects.PaymentMethods[0].PaymentType);
        }

        [Fact]
        public async Task Export_RefusesBrokenReferences()
        {
            ExchangeDataModel noKey = Sample();
            noKey.ApplicationDescription.ApplicationKey = string.Empty;
            // An empty application key makes the application section invalid.
            await Assert.ThrowsAsync<InvalidApplicationDescriptionSectionException>(() => ExchangeData.ExportInWarehouseProFormatAsync(noKey));

            ExchangeDataModel refundOfUnknownSale = Sample();
            refundOfUnknownSale.Operations[1].RefundData.Acct = 99UL;
            await Assert.ThrowsAsync<SaleToRefundIsAbsentException>(() => ExchangeData.ExportInWarehouseProFormatAsync(refundOfUnknownSale));

            ExchangeDataModel unknownPartner = Sample();
            // An added sale refers to partner 5, which is not in Partners.
            unknownPartner.Operations.Add(Operation(12, EOperTypes.Sale, partnerId: 5));
            await Assert.ThrowsAsync<NomenclatureDescriptionIsAbsentException>(() => ExchangeData.ExportInWarehouseProFormatAsync(unknownPartner));

            ExchangeDataModel productWithoutVatGroup = Sample();
            // The product now refers to VAT group 2, while only group 1 is defined.
            productWithoutVatGroup.Subjects.Products[0].VATGroupId = 2;
            await Assert.ThrowsAsync<NomenclatureDescriptionIsAbsentException>(() => ExchangeData.ExportInWarehouseProFormatAsync(productWithoutVatGroup));

            ExchangeDataModel zeroPrice = Sample();
            // A zero product price makes export throw InvalidSectionException.
            zeroPrice.Operations[0].Products[0].Price = 0m;
            await Assert.ThrowsAsync<InvalidSectionException>(() => ExchangeData.ExportInWarehouseProFormatAsync(zeroPrice));
        }

        [Fact]
        public async Task Import_ReportsInvalidDataAndUnreadableFiles()
        {
            string xml = await ExchangeData.ExportInWarehouseProFormatAsync(Sample());

            // The replace changes PartnerId in both operations. The XML still deserializes, but
            // validation fails and keeps the exception in ValidateStatus.ExceptionData.
            ExchangeDataModel dangling = await Import(xml.Replace("<PartnerId>1</PartnerId>", "<PartnerId>7</PartnerId>"));
            Assert.True(dangling.DeserializeStatus.IsSuccess);
            Assert.False(dangling.ValidateStatus.IsSuccess);
            Assert.IsType<NomenclatureDescriptionIsAbsentException>(dangling.ValidateStatus.ExceptionData);

            // Cuts the first SalePrices element from its opening tag through its closing tag. The
            // count is the end index plus the tag length, minus the start.
            int prices = xml.IndexOf("<SalePrices>");
            ExchangeDataModel noSalePrices = await Import(xml.Remove(prices, xml.IndexOf("</SalePrices>") + "</SalePrices>".Length - prices));
            Assert.True(noSalePrices.DeserializeStatus.IsSuccess);
            Assert.False(noSalePrices.ValidateStatus.IsSuccess);

            // Plain text cannot be deserialized, so the failure and its exception are recorded
            // rather than thrown.
            ExchangeDataModel notXml = await Import("Acct;Product");
            Assert.False(notXml.DeserializeStatus.IsSuccess);
            Assert.NotNull(notXml.DeserializeStatus.ExceptionData);
        }

        [Fact]
        public void GetImportSchema_ServesBothImportsUnderTheCallersNames()
        {
            // Both enum values must return the same schema text.
            Assert.Equal(ExchangeData.GetImportSchema(EExchanges.ImportFromWarehouseSkladPro), ExchangeData.GetImportSchema(EExchanges.SkladPro));
            // The compiled set must contain the schema under its declared target namespace.
            Assert.True(Schema(EExchanges.MIDeltaPro).Contains("http://tempuri.org/TelbebexData.xsd"));
            // An exchange without an import schema throws; Assert.Throws requires exactly
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => ExchangeData.GetImportSchema(EExchanges.NAP));
        }
    }
}
