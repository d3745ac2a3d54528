/*
 * Tests OrderModel on its own, without a screen. A theory puts one item of stock 10 on an order of
 * each operation type and checks the single storage line and the stock it books. A fact checks
 * validation of an order holding only the input line, and of a line with a zero price.
 */
using System.Linq;
using System.Threading.Tasks;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Models;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AxisInfrastructure.Tests
{
    public class OrderModelTests
    {
        // The item has a lot of 10 in stock; sale takes 3 out, purchase and refund bring 3 in,
        // stock-taking counts 12 and books the difference of 2.
        [Theory]
        [InlineData(EOperTypes.Sale, 3, 3, -3)]
        [InlineData(EOperTypes.Purchase, 3, 3, 3)]
        [InlineData(EOperTypes.Refund, 3, 3, 3)]
        [InlineData(EOperTypes.StockTaking, 12, 2, 2)]
        public async Task Each_operation_books_its_storage_line_and_stock_movement(EOperTypes operType, int qty, int storedQty, int movement)
        {
            using var env = new TestEnvironment();
            int itemId = await env.AddItemWithStockAsync("Milk", "4006381333931", 10, 2);
            var helper = NomenclatureHelper.CreateNomenclatureHelper(env.Settings.Country, env.Operations);
            // OrderModel is disposable, so the using declaration releases it at the end of each
            // case.
            using var order = new OrderModel(operType, env.Operations, env.Settings, env.Configuration, env.Logger, env.Validation, helper);

            order.AddNewItem(NomenclatureHelper.CreateItemInstance(await env.Items.GetItemByIdAsync(itemId), env.Operations, env.Configuration, helper));
            var line = order.Items.Single();
            line.Qty = qty;
            line.UpdatePrice(4);

            // Exactly one storage line is expected. For stock-taking it carries the difference 12
            // − 10 = 2, not the counted 12.
            var storageLine = Assert.Single(await order.PrepareStorageData());
            Assert.Equal(itemId, storageLine.Item.Id);
            Assert.Equal(storedQty, storageLine.Qty);
            // The booked movement is the non-synchronized stock sum minus the accounted stock sum.
            // A sale of 3 gives −3, and the inbound types give +3 or +2.
            decimal booked = order.GetNonSyncronizedStockData().Sum(s => s.Qty) - order.GetAccountedStockData().Sum(s => s.Qty);
            Assert.Equal(movement, booked);
        }

        [Fact]
        public void An_order_with_only_the_input_line_is_empty_and_a_zero_price_is_invalid()
        {
            using var env = new TestEnvironment();
            var helper = NomenclatureHelper.CreateNomenclatureHelper(env.Settings.Country, env.Operations);
            using var order = new OrderModel(EOperTypes.Sale, env.Operations, env.Settings, env.Configuration, env.Logger, env.Validation, helper);
            order.AddDefaultItem();
            // Only the empty input line is there, so validation reports an empty order list.
            Assert.Equal(Enums.EInvalidPropertyStates.EmptyOrdersList, order.Validate().InvalidProperty);

            var product = new AxisDomain.Nomenclatures.AxisProduct(5, "Bread", "05", string.Empty, "pcs.", 0M, null, null, EItemTypes.Standard, helper);
            // The zero-price product fills the existing input line instead of adding one, so the
            // invalid price is reported at index 0.
            order.UpdateLastOrderItem(new ItemModel(product, helper, env.Configuration));
            order.Items.Last().Qty = 1;
            var result = order.Validate();
            Assert.Equal(Enums.EInvalidPropertyStates.InvalidPrice, result.InvalidProperty);
            Assert.Equal(0, result.InvalidIndex);
        }
    }
}
