/*
 * Domain tests for stock accounting. Each test fills an in-memory Stock with lots, builds an
 * operation of one type over it, adds product lines and calls Perform. It then checks which lots
 * were consumed (GetAccountedStockElements) and which new or remaining lots are to be written
 * (GetNonSyncronizedStockElements). In the asserted cases a written lot carries the details id of
 * the line that produced it. Products and operation read the same Stock, so lots must be added
 * before they are read, or RefreshStockData must be called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Nomenclatures;
using AxisDomain.Operations;
using AxisDomain.Operations.OperationElement;
using AxisDomain.States;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AxisDomain.Tests
{
    public class OperationTests
    {
        /// <summary>
        /// Old lots are dated before New ones; these dates decide which lot is consumed first.
        /// </summary>
        private static readonly DateTime Old = new DateTime(2024, 1, 1);
        private static readonly DateTime New = new DateTime(2024, 2, 1);

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test starts with an empty
        /// stock.
        /// </summary>
        private readonly Stock stock = new Stock();

        [Fact]
        public void Sale_TakesStockOldestLotFirst_LineByLine()
        {
            this.stock.Add(new AxisStockElement(11, 1, 5, 2M, EOperTypes.Purchase, New));
            this.stock.Add(new AxisStockElement(10, 1, 5, 1M, EOperTypes.Purchase, Old));
            AxisOperation sale = this.Create<AxisSale>();
            // 4 × 10 gives the asserted amount of 40. The lots were added newest first, so the
            // consumption order comes from their dates and not from insertion order.
            IAxisOperationProduct first = this.Line(sale, 1, 10M, 4, 100);
            this.Line(sale, 1, 10M, 3, 101);

            sale.Perform();

            Assert.Equal(EOperationSigns.PositiveOperationSign, sale.OperationSign);
            Assert.Equal(40M, first.Amount);
            Assert.Equal(new long[] { 10, 11 }, sale.GetAccountedStockElements().Select(s => s.Id).OrderBy(i => i));
            AxisStockElement rest = Assert.Single(sale.GetNonSyncronizedStockElements());
            Assert.Equal((101L, 1L, 3M, 2M, EOperTypes.Purchase, New), (rest.Id, rest.ItemId, rest.Qty, rest.Price, rest.OperationType, rest.DateTime));
        }

        [Fact]
        public void Sale_BeyondStock_BooksNegativeLotAtBalancePrice()
        {
            this.stock.Add(new AxisStockElement(10, 1, 2, 1.5M, EOperTypes.Purchase, Old));
            AxisOperation sale = this.Create<AxisSale>();
            this.Line(sale, 1, 10M, 5, 100);

            // 5 are wanted and 2 are on hand: lot 10 is used up and the 3 missing units are booked
            // as −3 at lot 10's price of 1.5.
            sale.Perform();

            Assert.Equal(10L, Assert.Single(sale.GetAccountedStockElements()).Id);
            AxisStockElement shortage = Assert.Single(sale.GetNonSyncronizedStockElements());
            Assert.Equal((100L, -3M, 1.5M, EOperTypes.Sale), (shortage.Id, shortage.Qty, shortage.Price, shortage.OperationType));
        }

        [Fact]
        public void Purchase_CoversShortStockThenAddsLotAtPricePaid()
        {
            this.stock.Add(new AxisStockElement(10, 1, -3, 1M, EOperTypes.Sale, Old));
            AxisOperation purchase = this.Create<AxisPurchase>();
            IAxisOperationProduct line = this.Line(purchase, 1, 2M, 10, 100);
            line.UpdateDiscount(10);

            // The 10% discount gives 2 × 0.9 = 1.8 per unit and 10 × 1.8 = 18; the first 3 bought
            // cancel the −3, leaving a lot of 7 at 1.8.
            purchase.Perform();

            Assert.Equal(EOperationSigns.UnknownOperationSign, purchase.OperationSign);
            Assert.Equal(18M, line.Amount);
            Assert.Equal(10L, Assert.Single(purchase.GetAccountedStockElements()).Id);
            AxisStockElement lot = Assert.Single(purchase.GetNonSyncronizedStockElements());
            Assert.Equal((100L, 7M, 1.8M, EOperTypes.Purchase), (lot.Id, lot.Qty, lot.Price, lot.OperationType));
        }

        [Fact]
        public void Refund_ReturnsQuantityAtBalancePrice()
        {
            this.stock.Add(new AxisStockElement(10, 1, 5, 2M, EOperTypes.Purchase, Old));
            AxisOperation refund = this.Create<AxisRefund>();
            this.Line(refund, 1, 10M, 2, 100);

            // A refund consumes no lot; it adds the 2 returned units at the stock price of 2, not
            // at the sale price of 10.
            refund.Perform();

            Assert.Equal(EOperationSigns.NegativeOperationSign, refund.OperationSign);
            Assert.Empty(refund.GetAccountedStockElements());
            AxisStockElement lot = Assert.Single(refund.GetNonSyncronizedStockElements());
            Assert.Equal((100L, 2M, 2M, EOperTypes.Refund), (lot.Id, lot.Qty, lot.Price, lot.OperationType));
        }

        /// <summary>
        /// Stock holds 10 units: 4 at 1, then 6 at 2. Counting 7 removes 3 from the oldest lot 10,
        /// leaving 1 at 1. Counting 12 adds 2 at the lots' average price, (4×1 + 6×2) / 10 = 1.6.
        /// </summary>
        [Theory]
        [InlineData(7, 10L, 1, 1)]
        [InlineData(12, null, 2, 1.6)]
        public void StockTaking_BooksDifferenceToCountedQuantity(decimal counted, long? accountedId, decimal bookedQty, decimal bookedPrice)
        {
            this.stock.Add(new AxisStockElement(10, 1, 4, 1M, EOperTypes.Purchase, Old));
            this.stock.Add(new AxisStockElement(11, 1, 6, 2M, EOperTypes.Purchase, New));
            AxisOperation stockTaking = this.Create<AxisStockTaking>(EPurchasePriceModes.ByCurentLotsPrice);
            this.Line(stockTaking, 1, 10M, counted, 100);

            stockTaking.Perform();

            Assert.Equal(accountedId, stockTaking.GetAccountedStockElements().Select(s => (long?)s.Id).SingleOrDefault());
            AxisStockElement lot = Assert.Single(stockTaking.GetNonSyncronizedStockElements());
            Assert.Equal((100L, bookedQty, bookedPrice), (lot.Id, lot.Qty, lot.Price));
        }

        [Fact]
        public void AverageLotMethod_MergesLotsOfProductAtAveragePrice()
        {
            this.stock.Add(new AxisStockElement(10, 1, 4, 1M, EOperTypes.Purchase, Old));
            this.stock.Add(new AxisStockElement(11, 1, 6, 2M, EOperTypes.Purchase, New));
            this.stock.Add(new AxisStockElement(20, 2, 1, 5M, EOperTypes.Purchase, Old));
            AxisOperation purchase = this.Create<AxisPurchase>(lotMethod: ELotMethods.Average);
            this.Line(purchase, 1, 3M, 10, 100);

            // The average method merges only product 1's lots with the purchase: (4×1 + 6×2 +
            // 10×3) / 20 = 46 / 20 = 2.3. Lot 20 of product 2 is left alone.
            purchase.Perform();

            Assert.Equal(new long[] { 10, 11 }, purchase.GetAccountedStockElements().Select(s => s.Id).OrderBy(i => i));
            AxisStockElement lot = Assert.Single(purchase.GetNonSyncronizedStockElements());
            Assert.Equal((100L, 20M, 2.3M), (lot.Id, lot.Qty, lot.Price));
        }

        /// <summary>
        /// Balance is 6 + 4 − 1 = 9. ByLots prices the 5 sold oldest first: (4×1.2 + 1×2.4) / 5 =
        /// 1.44. ByCurentLotsPrice averages the positive lots: (4×1.2 + 6×2.4) / 10 = 1.92. Last
        /// takes the newest purchase lot's 2.4 and not the sale lot's 9. VAT is the 20% contained
        /// in the price, so 1.44 / 6 = 0.24.
        /// </summary>
        [Theory]
        [InlineData(EPurchasePriceModes.ByLots, 1.44, 0.24)]
        [InlineData(EPurchasePriceModes.ByCurentLotsPrice, 1.92, 0.32)]
        [InlineData(EPurchasePriceModes.Last, 2.4, 0.4)]
        public void PriceModes_TakeBalancePriceFromLots(EPurchasePriceModes mode, decimal price, decimal vat)
        {
            this.stock.Add(new AxisStockElement(11, 1, 6, 2.4M, EOperTypes.Purchase, New));
            this.stock.Add(new AxisStockElement(10, 1, 4, 1.2M, EOperTypes.Purchase, Old));
            this.stock.Add(new AxisStockElement(12, 1, -1, 9M, EOperTypes.Sale, New));
            AxisOperation sale = this.Create<AxisSale>(mode);
            IAxisOperationProduct line = this.Line(sale, 1, 10M, 5, 100);

            // The balance figures are read without Perform; adding the line is enough.
            Assert.Equal(9M, line.BalanceQty);
            Assert.Equal(price, line.BalancePrice);
            Assert.Equal(vat, line.BalanceVAT);
        }

        [Fact]
        public void RemovedAndClearedLines_BookNothing()
        {
            this.stock.Add(new AxisStockElement(10, 1, 5, 1M, EOperTypes.Purchase, Old));
            AxisOperation sale = this.Create<AxisSale>();
            IAxisOperationProduct removed = this.Line(sale, 1, 10M, 1, 100);
            IAxisOperationProduct kept = this.Line(sale, 2, 10M, 1, 101);
            // Adding the same line a second time still leaves one entry in ProductsList.
            sale.AddProduct(kept);

            sale.RemoveProduct(removed);
            sale.Perform();

            Assert.Same(kept, Assert.Single(sale.ProductsList));
            // Product 2 has no stock, so its single unit is booked as a −1 shortage.
            Assert.Equal(-1M, Assert.Single(sale.GetNonSyncronizedStockElements()).Qty);

            sale.ClearProductsList();
            // After ClearProductsList, Perform books nothing and consumes nothing.
            sale.Perform();

            Assert.Empty(sale.GetNonSyncronizedStockElements());
            Assert.Empty(sale.GetAccountedStockElements());
        }

        [Fact]
        public void Customer_GivesLargerOfGroupAndCustomerDiscount()
        {
            AxisOperation sale = this.Create<AxisSale>();
            IAxisOperationProduct line = this.Line(sale, 1, 12M, 2, 100, 5M);

            // The customer group's 25% beats the product group's 5%: 12 × 2 × 0.75 = 18. The 1.5
            // is the 20% VAT contained in the discounted unit price of 9.
            sale.SetCustomer(new AxisCompany(1, "C", "", "", "", "", "", "", "", "", "", "", "", new AxisNomenclatureGroup(1, "1", "G", 25M), EPartnerTypes.Customer));

            Assert.Equal(25M, line.Discount);
            Assert.Equal(18M, line.Amount);
            Assert.Equal(1.5M, line.VAT);

            // With a default-constructed customer group, the line returns to the product group's
            // 5%.
            sale.SetCustomer(new AxisCompany(1, "C", "", "", "", "", "", "", "", "", "", "", "", new AxisNomenclatureGroup(), EPartnerTypes.Customer));

            Assert.Equal(5M, line.Discount);
        }

        [Fact]
        public void RefreshStockData_RereadsStockAndRaisesStockDataChanged()
        {
            AxisOperation sale = this.Create<AxisSale>();
            IAxisOperationProduct line = this.Line(sale, 1, 10M, 1, 100);
            int raised = 0;
            sale.StockDataChanged += () => raised++;
            // With an empty stock the line sees a balance of 0.
            sale.Perform();
            Assert.Equal(0M, line.BalanceQty);

            this.stock.Add(new AxisStockElement(10, 1, 5, 1M, EOperTypes.Purchase, Old));
            // Refresh re-reads the stock, raises StockDataChanged once and drops what the earlier
            // Perform had booked.
            sale.RefreshStockData();

            Assert.Equal(1, raised);
            Assert.Equal(5M, line.BalanceQty);
            Assert.Empty(sale.GetNonSyncronizedStockElements());
        }

        /// <summary>
        /// Activator picks the constructor at run time from these five arguments, so a T without a
        /// matching constructor throws MissingMethodException instead of failing to compile.
        /// </summary>
        private AxisOperation Create<T>(EPurchasePriceModes priceMode = EPurchasePriceModes.ByLots, ELotMethods lotMethod = ELotMethods.None)
            where T : AxisOperation
            => (T)Activator.CreateInstance(typeof(T), EDomainModes.Single, lotMethod, new List<EControlStates> { EControlStates.POS }, priceMode, this.stock);

        private IAxisOperationProduct Line(AxisOperation operation, int productId, decimal price, decimal qty, long detailsId, decimal groupDiscount = 0M)
        {
            // Each line gets its own product with a 20% VAT group and the given group discount,
            // reading the same stock as the operation.
            AxisProduct product = new AxisProduct(productId, "P", "01", string.Empty, "pcs", price, new AxisVATGroup(1, "B", "B", 20M), new AxisNomenclatureGroup(1, "1", "G", groupDiscount), EItemTypes.Standard, this.stock);
            AxisOperationProduct line = new AxisOperationProduct(product, operation.PriceMode);
            line.UpdateQty(qty);
            // Quantity and details id are set before the line joins the operation; the details id
            // comes back as the id of the lots the line writes.
            line.UpdateDetailsId(detailsId);
            operation.AddProduct(line);
            return line;
        }

        private sealed class Stock : INomenclatureHelper
        {
            private readonly List<AxisStockElement> lots = new List<AxisStockElement>();

            public void Add(AxisStockElement lot) => this.lots.Add(lot);

            /// <summary>
            /// Returns a new filtered list on each call, so lots added later appear only in later
            /// calls.
            /// </summary>
            public IReadOnlyList<AxisStockElement> GetStockElements(long productId) => this.lots.Where(l => l.ItemId == productId).ToList();
        }
    }
}
