/*
 * Runs a whole sale on SaleViewModel built directly, with a payment service whose receipt printing
 * succeeds and is counted. Known and unknown barcodes are scanned, then a cash payment below the
 * total is refused through a validation event, and a sufficient one stores the sale. The checks
 * cover the receipt count, the stored operation, the stock and the emptied order. The constructor
 * arguments follow the order the sale screen takes, with the payment service and error provider
 * after the configuration.
 */
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using AxisInfrastructure.ViewModels.Operations;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Printing;
using DataBase.Repositories;
using Infrastructure.Models.Payment;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AxisInfrastructure.Tests
{
    public class SaleViewModelTests
    {
        private const string KnownBarcode = "4006381333931";
        private const string UnknownBarcode = "5901234123457";

        /// <summary>
        /// The error provider returns a new DeviceErrorDescription for every call, and the document
        /// service answers null.
        /// </summary>
        private static SaleViewModel<EGroups, object> CreateSale(TestEnvironment env, IPaymentService payment) => new(
            env.Configuration, payment, Fake<IErrorProvider<DeviceErrorDescription>>.Create((m, a) => new DeviceErrorDescription()),
            Fake<IDocumentService>.Create((m, a) => null), null, null, env.DialogBox, env.Settings, env.Logger, env.Validation, env.Translation,
            env.Events, Fake<IPrintService>.Create((m, a) => null), null, EGroups.Print, env.Serialization, env.Serialization, env.Serialization,
            env.Serialization, EGroups.Sale, EGroups.Items, EGroups.Partners, env.Operations, env.Stores, new PaymentTypesRepository(env.Options),
            env.Items, new ItemsCodesRepository(env.Options), new ItemsGroupRepository(env.Options), new VATsRepository(env.Options),
            new PartnerRepository(env.Options), new PartnersGroupRepository(env.Options));

        [AvaloniaFact]
        public async Task Scanning_paying_and_saving_a_sale()
        {
            using var env = new TestEnvironment();
            int itemId = await env.AddItemWithStockAsync("Milk", KnownBarcode, 10, 2);
            int receipts = 0;
            // PrintReceiptAsync returns an empty FiscalResultModel and increments receipts once
            // the task has completed. ReceiptNumber answers "0000001", and every other member
            // answers null.
            var payment = Fake<IPaymentService>.Create((m, a) => m.Name switch
            {
                nameof(IPaymentService.PrintReceiptAsync) => Task.FromResult<IFiscalResult>(new FiscalResultModel()).ContinueWith(t => { receipts++; return t.Result; }),
                nameof(IPaymentService.ReceiptNumber) => "0000001",
                _ => null
            });
            var sale = CreateSale(env, payment);
            sale.Order.AddDefaultItem();

            // A known barcode puts its item on the order; an unknown one tells the user.
            await sale.SearchItems(KnownBarcode);
            var line = sale.Order.Items.Single(i => i.Item.Id != 0);
            Assert.Equal(itemId, line.Item.Id);
            // A scanned item goes on the order with quantity 1.
            Assert.Equal(1, line.Qty);
            await sale.SearchItems(UnknownBarcode);
            Assert.Contains(env.Translation.LocalizeInterface("msgItemNotFound"), env.Dialogs);
            // The unknown barcode shows msgItemNotFound and adds no line, so the order still holds
            // one item line.
            Assert.Single(sale.Order.Items, i => i.Item.Id != 0);
            line.UpdatePrice(5);

            // Too little cash: the payment is refused, nothing is printed or stored.
            var refused = new TaskCompletionSource<string>();
            // The refusal arrives as a PaymentValidationErrorEventArgs. The callback is registered
            // before the payment so the message is captured.
            env.Events.AddCallBack<PaymentValidationErrorEventArgs>(e => refused.TrySetResult(e.Message));
            // 3 is less than the total of 1 × 5, so no receipt may be printed.
            sale.AmountToPay = "3";
            await ((ReactiveUI.ReactiveCommand<EPaymentTypes, System.Reactive.Unit>)sale.PaymentSaleCommand).Execute(EPaymentTypes.Cash);
            Assert.Equal(env.Translation.LocalizeInterface("msgNotEnoughMoney"), await refused.Task.WaitAsync(System.TimeSpan.FromSeconds(10)));
            Assert.Equal(0, receipts);

            // Enough cash: receipt, operation and stock are stored, and the screen is ready for the next sale.
            var saved = new TaskCompletionSource();
            // The busy-off event marks the end of the accepted payment's printing and saving.
            env.Events.AddCallBack<IsBusyStateChangedEventArgs>(e => { if (!e.IsBusy) saved.TrySetResult(); });
            sale.AmountToPay = "10";
            await ((ReactiveUI.ReactiveCommand<EPaymentTypes, System.Reactive.Unit>)sale.PaymentSaleCommand).Execute(EPaymentTypes.Cash);
            await saved.Task.WaitAsync(System.TimeSpan.FromSeconds(10));

            Assert.Equal(1, receipts);
            var operation = Assert.Single(await env.Operations.GetOperationsAsync(System.DateTime.Today, System.DateTime.Today.AddDays(1), 0, 0));
            Assert.Equal(EOperTypes.Sale, operation.OperType);
            Assert.Equal(5M, operation.Amount);
            Assert.Equal(itemId, Assert.Single(operation.Details).Item.Id);
            // Stock 10 less the 1 sold leaves 9, and the order keeps no item lines, ready for the
            // next sale.
            Assert.Equal(9M, env.Operations.GetStockRecords(itemId).Sum(s => s.Qty));
            Assert.DoesNotContain(sale.Order.Items, i => i.Item.Id != 0);
        }
    }
}
