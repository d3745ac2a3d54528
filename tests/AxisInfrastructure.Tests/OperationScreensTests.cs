/*
 * Runs the delivery, stock-taking, sale and refund screens end to end on the test environment's
 * database. The constructor writes the fiscal-device and card-terminal settings, sends the device
 * journal into a temp folder for this instance, and builds one PaymentService and one
 * DocumentService for the screens. Screen<T> builds each view model by reflection with the
 * argument list these screens take. A test first waits for both devices to open, then drives the
 * screen's commands; RunAsync blocks until the screen reports it is no longer busy. The checks
 * read stored operations, stock sums, dialog messages and files written under the folder, which
 * Dispose deletes.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using AvaloniaControls11.Controls.PrintForm.Models;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.ViewModels.Operations;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Settings;
using Common.Helpers;
using DataBase.Repositories;
using Infrastructure.Models.Payment;
using Infrastructure.Services.Document;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.Logger;
using Infrastructure.Services.Payment;
using Infrastructure.Services.Payment.Receipts;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AxisInfrastructure.Tests
{
    /// <summary>
    /// Each operation screen's view model, built with the arguments the program's bootstrapper gives it, on the
    /// fiscal-printer and card-terminal stand-ins: its commands → the stored operation, the stock and the receipt.
    /// </summary>
    public sealed class OperationScreensTests : IDisposable
    {
        private const string MilkBarcode = "4006381333931";
        /// <summary>
        /// A new GUID per instance, and xUnit builds a new instance for each test, so journals and
        /// exported PDFs of different tests never share a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
        private readonly TestEnvironment env = new();
        private readonly PaymentService payment;
        private readonly DocumentService documents;

        public OperationScreensTests()
        {
            // DeviceJournal.Folder is static. Setting it here routes receipts, which the tests
            // later read through DeviceJournal.DocumentPath, into this instance's folder.
            DeviceJournal.Folder = folder;
            // Each key is written to the fiscal settings if that dictionary holds it, otherwise to
            // the POS-terminal settings. A key found in neither makes the indexer throw and fails
            // the constructor.
            foreach (var (key, value) in new[] { (ESettingKeys.Manufacturer, "StandIn"), (ESettingKeys.ModelType, "StandInFiscalPrinter"),
                (ESettingKeys.Protocol, "LAN"), (ESettingKeys.IPAddress, "127.0.0.1"), (ESettingKeys.OperatorCode, "0001"), (ESettingKeys.Password, "0000"),
                (ESettingKeys.POSTerminalIsUsed, "True"), (ESettingKeys.POSTerminalManufacturer, "StandIn"), (ESettingKeys.POSTerminalModel, "StandIn"),
                (ESettingKeys.POSTerminalProtocol, "LAN"), (ESettingKeys.POSTerminalIPAddress, "127.0.0.1"), (ESettingKeys.POSTerminalIPPort, "4100") })
            {
                (env.Settings.FiscalSettings.TryGetValue(key, out var element) ? element : env.Settings.POSTerminalSettings[key]).Value = value;
            }

            var errors = new ErrorProvider(env.Translation, env.Logger);
            // The configuration answers only the receipt-templates path getter, with a Receipts
            // subfolder of the test folder, and null for any other member.
            var receipts = new ReceiptProvider_FromFile(Fake<BuildingBlocks.Services.Configuration.IConfigurationService>.Create((m, a) =>
                m.Name == "get_ReceiptTemplatesPath" ? Path.Combine(folder, "Receipts") : null));
            // The one payment service shared by every sale and refund screen the test builds. Its
            // readiness flags are what DevicesReadyAsync polls.
            payment = new PaymentService(env.Settings, env.Logger, new Operations(env.Operations), receipts, new PaymentTypesProvider(), errors);
            documents = new DocumentService(env.Settings, env.Logger, env.Translation, null, null);
        }

        public void Dispose()
        {
            // The environment is released before the folder is deleted recursively with everything
            // the devices and exports wrote into it.
            env.Dispose();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>Answers the save-file dialog with a PDF in the test folder, any other with OK/Yes.</summary>
        private IDialogBoxService Dialogs => Fake<IDialogBoxService>.Create((m, a) =>
        {
            // Every dialog call first records its first argument as text (null when there is
            // none). This lets tests assert which localized message was shown and how often.
            env.Dialogs.Add(a.FirstOrDefault()?.ToString());
            return m.Name switch
            {
                "ShowSaveFileDialogAsync" => Task.FromResult<string>(Path.Combine(folder, "document.pdf")),
                "ShowYesNoDialogAsync" => Task.FromResult(EDialogBoxResults.Yes),
                _ => Task.FromResult(EDialogBoxResults.OK)
            };
        });

        /// <summary>
        /// A property, so each access builds a new ModelsService with new repositories. Its search
        /// service returns a null item for GetItemData and a null partner for any other call.
        /// </summary>
        private Infrastructure.Services.Models.ModelsService Models => new(env.Operations, env.Items, new ItemsGroupRepository(env.Options),
            new VATsRepository(env.Options), new PartnerRepository(env.Options), new PartnersGroupRepository(env.Options), new PaymentTypesRepository(env.Options),
            env.Translation, Fake<BuildingBlocks.Services.Search.ISearchService>.Create((m, a) => m.Name == "GetItemData"
                ? Task.FromResult<BuildingBlocks.Services.Models.IItem>(null) : Task.FromResult<BuildingBlocks.Services.Models.IPartner>(null)), env.Events);

        /// <summary>A screen's view model with the arguments the bootstrapper gives it (sale and refund also take the payment service), or another document service.</summary>
        private T Screen<T>(EGroups key, BuildingBlocks.Services.Document.IDocumentService documentService = null)
        {
            // The order must match the view model constructors exactly, because
            // Activator.CreateInstance picks the constructor from the argument list and throws if
            // none fits. key sets the screen's own group; documentService replaces the shared
            // DocumentService only when given.
            object[] a = { env.Configuration, documentService ?? documents, null, Models, Dialogs, env.Settings, env.Logger, env.Validation, env.Translation, env.Events,
                Fake<IPrintService>.Create((m, a) => null), null, EGroups.Print, env.Serialization, env.Serialization, env.Serialization, env.Serialization,
                key, EGroups.Items, EGroups.Partners, env.Operations, env.Stores, new PaymentTypesRepository(env.Options), env.Items,
                new ItemsCodesRepository(env.Options), new ItemsGroupRepository(env.Options), new VATsRepository(env.Options),
                new PartnerRepository(env.Options), new PartnersGroupRepository(env.Options) };
            // Screens whose type name starts with Sale or Refund take the payment service and an
            // error provider right after the configuration. For SaleViewModel the list becomes
            // configuration, payment, errors, documents, …; every other screen gets the list
            // unchanged.
            bool pays = typeof(T).Name.StartsWith("Sale") || typeof(T).Name.StartsWith("Refund");
            return (T)Activator.CreateInstance(typeof(T), pays ? a.Take(1).Concat(new object[] { payment, new ErrorProvider(env.Translation, env.Logger) }).Concat(a.Skip(1)).ToArray() : a);
        }

        /// <summary>Waits for the devices to open before a screen reads the database (the test's one in-memory connection takes one reader at a time).</summary>
        private async Task DevicesReadyAsync()
        {
            // Polls up to 100 × 50 ms (about 5 s) for both the fiscal device and the card
            // terminal. It returns even if they never open, and the test's later checks then fail.
            for (int i = 0; i < 100 && !(payment.FiscalDeviceInitialized && payment.POSTerminalInitialized); i++)
                await Task.Delay(50);
        }

        /// <summary>Runs a command and waits until the screen is no longer busy.</summary>
        private async Task RunAsync(Action run)
        {
            var done = new TaskCompletionSource();
            // The callback is registered before the command runs, so a busy-off event raised at
            // once is not missed. TrySetResult lets any later busy-off events pass harmlessly.
            env.Events.AddCallBack<IsBusyStateChangedEventArgs>(e => { if (!e.IsBusy) done.TrySetResult(); });
            run();
            // Fails with a TimeoutException after 15 s instead of hanging when the screen never
            // reports it is idle.
            await done.Task.WaitAsync(TimeSpan.FromSeconds(15));
        }

        private static async Task<IAxisItem> WaitForItemAsync(OperationViewModel<EGroups, object> screen, int id)
        {
            // The screen loads its item list in the background. This polls up to about 5 s, then
            // Single throws if the item still is not there.
            for (int i = 0; i < 100 && !screen.Items.Any(x => x.Id == id); i++)
                await Task.Delay(50);
            return screen.Items.Single(x => x.Id == id);
        }

        [AvaloniaFact]
        public async Task Delivery_stores_the_purchase_raises_the_stock_and_exports_the_stock_receipt()
        {
            await DevicesReadyAsync();
            // Milk starts with stock 2 at price 1, and the delivery below adds 12.
            int milk = await env.AddItemWithStockAsync("Milk", MilkBarcode, 2, 1);
            await new PartnerRepository(env.Options).AddPartnerAsync(new DataBase.Entities.Partner { Name = "Dairy Ltd", Group = new DataBase.Entities.PartnersGroup { Id = 1 } });
            var delivery = Screen<PurchaseViewModel<EGroups, object>>(EGroups.Items);
            // Adds the empty input line that the item commands fill.
            delivery.Order.AddDefaultItem();
            await WaitForItemAsync(delivery, milk);
            // The lower-case text finds the partner stored as "Dairy Ltd", as the stored
            // operation's partner name confirms below.
            Assert.True(await delivery.FindPartner("dairy ltd"));

            // Subscribe is what makes the reactive command run. The ArrayList holds the selected
            // items as a list view would pass them.
            delivery.AddItemsToOrderCommand.Execute(new ArrayList { await WaitForItemAsync(delivery, milk) }).Subscribe();
            IAxisOrderItem line = delivery.Order.Items.First();
            // 12 units at 1.50 give the operation amount 18, and stock becomes 2 + 12 = 14.
            line.QtyString = "12";
            line.UpdatePrice(1.5M);
            await RunAsync(() => delivery.PerformOperationCommand.Execute().Subscribe());

            var operation = Assert.Single(await env.Operations.GetOperationsAsync(DateTime.Today, DateTime.Today.AddDays(1), 0, 0));
            Assert.Equal(EOperTypes.Purchase, operation.OperType);
            Assert.Equal("Dairy Ltd", operation.Partner.Name);
            Assert.Equal(18M, operation.Amount);
            // The delivered price is the item's newest price.
            Assert.Equal(1.5M, operation.Details.Single().Price);
            Assert.Equal(14M, env.Operations.GetStockRecords(milk).Sum(s => s.Qty));
            // The receipt screen's view model is reached through dynamic for its export command.
            // The save dialog answers with document.pdf in the test folder, so the file appears
            // asynchronously and is polled for up to about 5 s.
            var print = Assert.IsAssignableFrom<IPrintViewModel>(delivery.PrintView?.DataContext);
            ((System.Windows.Input.ICommand)((dynamic)print).ExportDocumentCommand).Execute(null);
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(folder, "document.pdf")); i++)
                await Task.Delay(50);
            Assert.True(File.Exists(Path.Combine(folder, "document.pdf")));
        }

        [AvaloniaFact]
        public async Task Stock_taking_books_the_counted_difference_and_shows_the_protocol()
        {
            await DevicesReadyAsync();
            int milk = await env.AddItemWithStockAsync("Milk", MilkBarcode, 10, 1);
            decimal documentSum = 0M;
            // Wraps the real document service. It keeps the DocumentSum of any
            // DocumentDescriptionModel passed as the first argument, leaves the last value
            // otherwise, and forwards every call unchanged by reflection.
            var inventory = Screen<StockTakingViewModel<EGroups, object>>(EGroups.Items, Fake<BuildingBlocks.Services.Document.IDocumentService>.Create((m, a) =>
            {
                documentSum = a.FirstOrDefault() is DocumentDescriptionModel description ? description.DocumentSum : documentSum;
                return m.Invoke(documents, a);
            }));
            inventory.Order.AddDefaultItem();
            await WaitForItemAsync(inventory, milk);

            // The search box hands a typed barcode on twice; its item goes on the order once.
            inventory.FilterItemsString = MilkBarcode;
            inventory.FilterItemsString = MilkBarcode;
            // The barcode fills the input line in the background, so this polls until the line
            // carries an item (Id no longer 0).
            for (int i = 0; i < 100 && inventory.Order.Items.First().Item.Id == 0; i++)
                await Task.Delay(50);
            // Runs the jobs queued on the UI thread, so order updates posted there are applied
            // before the count is checked.
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
            Assert.Single(inventory.Order.Items, l => l.Item.Id != 0);
            // Counting 8 against stock 10 must set the stock to 8 and book a difference of −2.
            inventory.Order.Items.First().QtyString = "8";
            await RunAsync(() => inventory.PerformOperationCommand.Execute().Subscribe());

            Assert.Equal(8M, env.Operations.GetStockRecords(milk).Sum(s => s.Qty));
            Assert.Equal(EOperTypes.StockTaking, Assert.Single(await env.Operations.GetOperationsAsync(DateTime.Today, DateTime.Today.AddDays(1), 0, 0)).OperType);
            Assert.True((bool)((dynamic)inventory.PrintView.DataContext).IsGenerated);
            // The protocol's sum in words is its total: the value of the difference (2 missing at 1.00).
            Assert.Equal(-2M, documentSum);
        }

        /// <summary>Sells <paramref name="qty"/> milk at 2.50 through the sale screen; returns the stored sale.</summary>
        private async Task<BuildingBlocks.Repositories.Models.IBaseOperationHeader> SellAsync(int milk, decimal qty, params (EPaymentTypes type, string paid)[] payments)
        {
            // Each call builds a new sale screen. The payments run in the order given, and each
            // waits for the screen to be idle again.
            var sale = Screen<SaleViewModel<EGroups, object>>(EGroups.Sale);
            sale.Order.AddDefaultItem();
            await WaitForItemAsync(sale, milk);
            // Scanning the barcode puts milk on the input line, and its quantity and price are
            // then set directly.
            await sale.SearchItems(MilkBarcode);
            IAxisOrderItem line = sale.Order.Items.First();
            line.Qty = qty;
            line.UpdatePrice(2.5M);
            foreach (var (type, paid) in payments)
            {
                sale.AmountToPay = paid;
                // The command is cast to its generic form so the payment type can be passed as the
                // parameter.
                await RunAsync(() => ((ReactiveUI.ReactiveCommand<EPaymentTypes, System.Reactive.Unit>)sale.PaymentSaleCommand).Execute(type).Subscribe());
            }

            // Throws unless exactly one sale was stored today, so a payment sequence that stored
            // none or two fails here.
            return (await env.Operations.GetOperationsAsync(DateTime.Today, DateTime.Today.AddDays(1), 0, 0)).Single(o => o.OperType == EOperTypes.Sale);
        }

        [AvaloniaFact]
        public async Task Sale_refuses_too_little_cash_then_by_card_prints_the_fiscal_receipt_and_stores_its_number_and_USN()
        {
            await DevicesReadyAsync();
            int milk = await env.AddItemWithStockAsync("Milk", MilkBarcode, 10, 1);

            // The refused cash payment is told and frees the screen (RunAsync waits for it), then the card pays.
            var sale = await SellAsync(milk, 2, (EPaymentTypes.Cash, "4"), (EPaymentTypes.Card, string.Empty));
            Assert.Contains(env.Translation.LocalizeInterface("msgNotEnoughMoney"), env.Dialogs);

            Assert.Equal(5M, sale.Amount);
            // No customer was chosen: the sale goes to the default partner.
            Assert.Equal("Retail customer", sale.Partner?.Name);
            // Stock 10 less the 2 sold leaves 8. This is the device's first receipt, so its number
            // is 1 and the journal file is receipt-0000001.
            Assert.Equal(8M, env.Operations.GetStockRecords(milk).Sum(s => s.Qty));
            Assert.Equal(1L, sale.ReceiptNumber);
            Assert.StartsWith("ST000001-0001-", sale.USN);
            string receipt = File.ReadAllText(DeviceJournal.DocumentPath("ST000001", "receipt-0000001"));
            Assert.Contains("Milk", receipt);
            Assert.Contains("5.00", receipt);
        }

        [AvaloniaFact]
        public async Task Refund_of_a_stored_sale_prints_the_refund_receipt_and_returns_the_stock()
        {
            await DevicesReadyAsync();
            int milk = await env.AddItemWithStockAsync("Milk", MilkBarcode, 10, 1);
            // Sells 3 units at 2.50 (7.50) with cash of 10, leaving stock 7.
            var sold = await SellAsync(milk, 3, (EPaymentTypes.Cash, "10"));
            var refund = Screen<RefundViewModel<EGroups, object>>(EGroups.Sale);
            refund.Order.AddDefaultItem();

            // The refund parameters are copied from the stored sale; the sale number is the last
            // dash-separated part of its USN.
            refund.FiscalMemoryNumber = sold.FiscalMemoryNumber;
            refund.FiscalSerialNumber = sold.FiscalDeviceSerialNumber;
            refund.OperatorNumber = "0001";
            refund.SaleNumberString = sold.USN.Split('-').Last();
            // Receipt 99 does not match the sale. After the parameters panel closes, the input
            // line still has no item, as asserted next.
            refund.ReceiptNumber = "99";
            refund.ReceiptDate = DateTime.Today;
            refund.SelectedRefundReason = refund.RefundReasons.First();
            ((System.Windows.Input.ICommand)refund.StartRefundOperationCommand).Execute(null);
            for (int i = 0; i < 100 && refund.IsRefundParametersVisible; i++)
                await Task.Delay(50);
            Assert.Equal(0, refund.Order.Items.First().Item.Id);
            // With the real receipt number the sale's line is loaded (polled until its item Id is
            // set), carrying the 3 units sold.
            refund.ReceiptNumber = sold.ReceiptNumber.ToString();
            ((System.Windows.Input.ICommand)refund.StartRefundOperationCommand).Execute(null);
            for (int i = 0; i < 100 && refund.Order.Items.First().Item.Id == 0; i++)
                await Task.Delay(50);
            Assert.Equal(3M, refund.Order.Items.First().Qty);
            await RunAsync(() => refund.PerformOperationCommand.Execute().Subscribe());

            // Stock 7 + 3 returned = 10. The refund amount is 3 × 2.50 = 7.5, and it is the
            // device's second receipt.
            Assert.Equal(10M, env.Operations.GetStockRecords(milk).Sum(s => s.Qty));
            var stored = (await env.Operations.GetOperationsAsync(DateTime.Today, DateTime.Today.AddDays(1), 0, 0)).Single(o => o.OperType == EOperTypes.Refund);
            Assert.Equal(7.5M, stored.Amount);
            Assert.Contains("Milk", File.ReadAllText(DeviceJournal.DocumentPath("ST000001", "receipt-0000002")));
        }

        [AvaloniaFact]
        public async Task An_unknown_barcode_and_partner_are_created_when_the_user_agrees_and_used_on_the_order()
        {
            await DevicesReadyAsync();
            int milk = await env.AddItemWithStockAsync("Milk", MilkBarcode, 1, 1);
            var delivery = Screen<PurchaseViewModel<EGroups, object>>(EGroups.Items);
            delivery.Order.AddDefaultItem();
            await WaitForItemAsync(delivery, milk);

            // The barcode is not in the database. The dialog answers Yes to the create-item
            // question, so a new item is stored and put on a line, which the loop polls for.
            await delivery.SearchItems("5901234123457");
            IAxisOrderItem line = null;
            for (int i = 0; i < 100 && (line = delivery.Order.Items.FirstOrDefault(l => l.Item.Id != 0)) is null; i++)
                await Task.Delay(50);

            Assert.Contains(env.Translation.LocalizeInterface("msgCreateNewItem"), env.Dialogs);
            Assert.Empty(env.Errors);
            var stored = await env.Items.GetItemByBarcodeAsync("5901234123457");
            Assert.Equal(env.Translation.LocalizeInterface("strUnidentifiedImportedGoods"), stored.Name);
            // The new item gets a VAT group of 20, and the order line points at the stored item.
            Assert.Equal(20M, stored.VATGroup.Value);
            Assert.Equal(stored.Id, line.Item.Id);

            // An unknown tax number creates a partner with that tax number and the localized name
            // for unidentified partners, and makes it the order's customer.
            Assert.True(await delivery.FindPartner("123456789"));
            Assert.Equal("123456789", delivery.Order.Customer.TaxNumber);
            Assert.Equal(env.Translation.LocalizeInterface("strUnidentifiedImportedPartner"), (await new PartnerRepository(env.Options).GetPartnerByKeyAsync("123456789")).Name);
        }
    }
}
