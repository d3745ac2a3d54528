/*
 * Tests of the operation, stock and document repositories, each on a fresh migrated database.
 * Operation builds a cash operation for account 1 and partner 1, with one line of 2 units of item
 * 1 at the given price; the USN and receipt number are optional. The tests cover refund lookup,
 * the item price, adding and deleting stock movements, and document numbers kept per document
 * type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DataBase.Entities;
using DataBase.Repositories;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace DataBase.Tests
{
    public class OperationRepositoriesTests
    {
        /// <summary>
        /// The line's amount is 2 × price; for example, 3.5 gives 7.
        /// </summary>
        private static OperationHeader Operation(EOperTypes type, DateTime date, decimal price, string usn = null, long receipt = 0) => new()
        {
            OperType = type,
            Acct = 1,
            Date = date,
            Partner = new Partner { Id = 1 },
            PaymentType = EPaymentTypes.Cash,
            USN = usn,
            ReceiptNumber = receipt,
            Details = { new OperationDetails { Item = new Item { Id = 1 }, Qty = 2, Price = price, Amount = 2 * price, Sign = EOperationSigns.PositiveOperationSign } }
        };

        [Fact]
        public async Task Refund_data_is_found_by_usn_receipt_number_and_date()
        {
            using var db = new DatabaseFixture();
            var operations = new OperationHeaderRepository(db.Options);
            // The sale is stored in the afternoon, at 15:30.
            await operations.AddOperationAsync(Operation(EOperTypes.Sale, new DateTime(2024, 5, 10, 15, 30, 0), 3.5M, "DT000001-0001-0000042", 42));

            // The lookup takes the USN, the receipt number and only the day. The day's midnight
            // finds the afternoon sale, while the next day or receipt 43 finds nothing.
            var sale = await operations.GetRefundData("DT000001-0001-0000042", 42, new DateTime(2024, 5, 10));
            Assert.Equal(1, sale.Partner.Id);
            Assert.Equal(3.5M, Assert.Single(sale.Details).Price);
            Assert.Null(await operations.GetRefundData("DT000001-0001-0000042", 42, new DateTime(2024, 5, 11)));
            Assert.Null(await operations.GetRefundData("DT000001-0001-0000042", 43, new DateTime(2024, 5, 10)));
        }

        [Fact]
        public async Task Item_price_is_the_price_of_the_last_delivery()
        {
            using var db = new DatabaseFixture();
            var operations = new OperationHeaderRepository(db.Options);
            // With no purchase stored the price is 0.
            Assert.Equal(0M, operations.GetItemPrice(1));

            await operations.AddOperationAsync(Operation(EOperTypes.Purchase, new DateTime(2024, 5, 1), 1.2M));
            await operations.AddOperationAsync(Operation(EOperTypes.Purchase, new DateTime(2024, 5, 3), 1.4M));
            await operations.AddOperationAsync(Operation(EOperTypes.Sale, new DateTime(2024, 5, 4), 2.0M));
            // Purchases at 1.2 and then 1.4, two days later, are followed by a sale at 2.0. The
            // later sale is ignored, and the newest purchase gives 1.4.
            Assert.Equal(1.4M, operations.GetItemPrice(1));
        }

        [Fact]
        public async Task Stock_movements_are_added_and_deleted()
        {
            using var db = new DatabaseFixture();
            var stores = new StoreRepository(db.Options);
            var operations = new OperationHeaderRepository(db.Options);

            int first = await stores.AddAsync(new Store { OperType = EOperTypes.Purchase, Item = new Item { Id = 1 }, Qty = 5, Price = 1 });
            int second = await stores.AddAsync(new Store { OperType = EOperTypes.Sale, Item = new Item { Id = 1 }, Qty = -2, Price = 2 });
            // AddAsync returns the new row's id, and the second id is greater than the first.
            Assert.True(first > 0 && second > first);
            // The stock records sum to 5 + (−2) = 3.
            Assert.Equal(3M, operations.GetStockRecords(1).Sum(s => s.Qty));

            Assert.True(await stores.DeleteAsync(new Store { Id = second }));
            // Deleting succeeds once and returns false for a row that is already gone. The stock
            // is then back to 5.
            Assert.False(await stores.DeleteAsync(new Store { Id = second }));
            Assert.Equal(5M, operations.GetStockRecords(1).Sum(s => s.Qty));

            // A movement of an item that is not stored is refused with 0, as SaveStockData expects.
            Assert.Equal(0, await stores.AddAsync(new Store { OperType = EOperTypes.Sale, Item = new Item { Id = 999 }, Qty = 1 }));
        }

        [Fact]
        public async Task Document_number_exists_only_for_its_document_type()
        {
            using var db = new DatabaseFixture();
            int operationId = await new OperationHeaderRepository(db.Options).AddOperationAsync(Operation(EOperTypes.Sale, DateTime.Today, 1M));
            var documents = new DocumentsRepository(db.Options);
            // The document number is stored zero-padded and tied to the sale's operation id.
            await documents.AddDocumentAsync(new Document { DocumentType = EDocumentTypes.Invoice, DocumentNumber = "0000000007", DocumentDate = DateTime.Today }, operationId);

            Assert.True(await documents.IsExistDocumentNumberAsync("0000000007", EDocumentTypes.Invoice));
            // The same number under another document type does not exist.
            Assert.False(await documents.IsExistDocumentNumberAsync("0000000007", EDocumentTypes.CreditNote));
            // The last invoice number is read as the integer 7 from 0000000007.
            Assert.Equal(7, await documents.GetLastDocumentNumberAsync(EDocumentTypes.Invoice));
            // The document's source is the operation it was added with.
            Assert.Equal(operationId, (await documents.GetDocumentSourceAsync(EDocumentTypes.Invoice, "0000000007")).Id);
        }
    }
}
