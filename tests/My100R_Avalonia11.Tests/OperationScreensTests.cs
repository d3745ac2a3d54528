/*
 * Drives the program's Avalonia screens headlessly through the app's Splat container. It covers a
 * touch-screen cash sale of a weighed item, scan routing on the delivery screen, the sale payment
 * panel's change, and tile paging, search and keypad editing. Views come from the navigation
 * service and are shown in a Window so layout, focus and a visual tree exist. Because work is
 * queued on the UI dispatcher, each wait loop polls a condition, sleeps 50 ms, runs the pending
 * dispatcher jobs, and stops after a fixed count so the next assertion reports any failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Settings;
using Common.Helpers;
using Infrastructure.Extensions;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.Payment;
using Microsoft.EntityFrameworkCore;
using My100R_Avalonia11.ViewModels;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Xunit;

namespace My100R_Avalonia11.Tests
{
    /// <summary>
    /// The touch-screen sale as the program resolves it, on the fiscal-printer stand-in (the other operation screens are
    /// tested on their view-model bases in AxisInfrastructure.Tests.OperationScreensTests).
    /// </summary>
    public class OperationScreensTests
    {
        [AvaloniaFact]
        public async Task Touch_sale_of_a_weighed_item_in_cash_from_the_keypad_prints_the_receipt_and_stores_the_sale()
        {
            // A fresh journal folder per run keeps receipts from earlier runs out of the file read
            // back at the end.
            DeviceJournal.Folder = Path.Combine(Path.GetTempPath(), "touch-" + Guid.NewGuid().ToString("N"));
            var settings = Locator.Current.GetRequiredService<ISettingsService>();
            foreach (var (key, value) in new[] { (ESettingKeys.Manufacturer, "StandIn"), (ESettingKeys.ModelType, "StandInFiscalPrinter"),
                (ESettingKeys.Protocol, "LAN"), (ESettingKeys.IPAddress, "127.0.0.1"), (ESettingKeys.OperatorCode, "0001"), (ESettingKeys.Password, "0000") })
            {
                // Points the fiscal settings at the StandInFiscalPrinter model over LAN on the
                // loopback address, before the payment service below is created.
                settings.FiscalSettings[key].Value = value;
            }

            // The screen works on a database of its own (the program's repositories over it) and on a payment service that
            // opens the stand-in (the program's one opened its devices when first resolved); both are unregistered after.
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=:memory:");
            // An in-memory SQLite database lives only while this connection stays open, so it
            // stays open for the whole test, and every repository shares it through these options.
            connection.Open();
            var options = new Microsoft.EntityFrameworkCore.DbContextOptionsBuilder<Microsoft.EntityFrameworkCore.DbContext>().UseSqlite(connection).Options;
            using (var context = new DataBase.DatabaseContext(options))
            {
                // Migrate builds the schema through the program's migrations before any repository
                // touches the database.
                Microsoft.EntityFrameworkCore.RelationalDatabaseFacadeExtensions.Migrate(context.Database);
            }

            var registered = new (Type, object)[] { (typeof(IItemRepository), new DataBase.Repositories.ItemRepository(options)),
                (typeof(IStoreRepository), new DataBase.Repositories.StoreRepository(options)), (typeof(IOperationHeaderRepository), new DataBase.Repositories.OperationHeaderRepository(options)),
                (typeof(IItemsGroupRepository), new DataBase.Repositories.ItemsGroupRepository(options)), (typeof(IPartnerRepository), new DataBase.Repositories.PartnerRepository(options)),
                (typeof(IPaymentService), new PaymentService()), (typeof(IScalesService<EScalesModels>), new Scales()) };
            foreach (var (type, instance) in registered)
            {
                // Splat resolves the most recent registration, so these instances shadow the
                // program's own until UnregisterCurrent removes them in the finally block.
                Locator.CurrentMutable.Register(() => instance, type);
            }

            try
            {
                await SellOnTheTouchScreenAsync();
            }
            finally
            {
                foreach (var (type, _) in registered)
                {
                    Locator.CurrentMutable.UnregisterCurrent(type);
                }
            }
        }

        private static async Task SellOnTheTouchScreenAsync()
        {
            var items = Locator.Current.GetRequiredService<IItemRepository>();
            // A random suffix keeps the item name unique, so the receipt text check below finds
            // this item only.
            string name = "Touch " + Guid.NewGuid().ToString("N")[..8];
            // The measure is the localized kilogram text, which makes the screen take the quantity
            // from the scales. Group 1 and VAT group 2 must already exist in the migrated
            // database.
            int id = await items.AddItemAsync(new DataBase.Entities.Item
            {
                Code = name, Name = name, Measure = Locator.Current.GetRequiredService<BuildingBlocks.Services.Translation.ITranslationService>().LocalizeInterface("strMeasureKilo"), Group = new DataBase.Entities.ItemsGroup { Id = 1 }, VATGroup = new DataBase.Entities.VATGroup { Id = 2 }
            });
            var stores = Locator.Current.GetRequiredService<IStoreRepository>();
            // Puts 5 into stock through a purchase, so after selling 1.5 + 1 the stock records sum
            // to 2.5.
            await stores.AddAsync(new AxisInfrastructure.Models.StoreModel(0, EOperTypes.Purchase, null, await items.GetItemByIdAsync(id), 5, 1));

            var touch = Locator.Current.GetRequiredService<TouchScreenViewModel>();
            // The touch screen loads its items asynchronously, and this waits up to about 5 s for
            // the new item.
            for (int i = 0; i < 100 && !touch.Items.Any(x => x.Id == id); i++)
            {
                await Task.Delay(50);
                Dispatcher.UIThread.RunJobs();
            }

            touch.AddItemToOrderCommand.Execute(touch.Items.Single(x => x.Id == id)).Subscribe();
            IAxisOrderItem line = touch.Order.Items.First(l => l.Item.Id == id);
            // The quantity becomes 1.5 once the screen has read the 1500 returned by the Scales
            // double.
            for (int i = 0; i < 100 && line.Qty != 1.5M; i++)
            {
                await Task.Delay(50);
                Dispatcher.UIThread.RunJobs();
            }

            // The item is sold by the kilogram: the scales gave 1.5; the + button adds one.
            line.UpdatePrice(2M);
            // With price 2 and quantity 1.5 + 1 = 2.5, the amount to pay becomes 5, which is
            // asserted below.
            touch.IncreaseSelectedItemQtyCommand.Execute(line).Subscribe();
            // Choosing cash opens the pay-in-cash panel, which the following loop waits for.
            touch.ChangeIsDigitalKeyboardVisibleCommand.Execute(EPaymentTypes.Cash).Subscribe();
            for (int i = 0; i < 100 && !touch.IsPayInCashPanelVisible; i++)
            {
                await Task.Delay(50);
                Dispatcher.UIThread.RunJobs();
            }

            // AmountToPay is text formatted in the current culture, so it is parsed with that
            // culture.
            Assert.Equal(5M, decimal.Parse(touch.AmountToPay, System.Globalization.CultureInfo.CurrentCulture));
            var saved = new TaskCompletionSource();
            // Saving is detected by the busy state turning false again, and TrySetResult ignores
            // any later events.
            Locator.Current.GetRequiredService<IEventsAggregator>().AddCallBack<IsBusyStateChangedEventArgs>(e => { if (!e.IsBusy) saved.TrySetResult(); });
            touch.AmountToPay = "10";
            // Enter on the keypad pays 10 against 5, so the receipt must show CHANGE 5.00.
            touch.DigitalKeyCommand.Execute(Key.Enter).Subscribe();
            // Up to 200 rounds of 50 ms give the 10 s named in the failure message.
            for (int i = 0; i < 200 && !saved.Task.IsCompleted; i++)
            {
                await Task.WhenAny(saved.Task, Task.Delay(50));
                Dispatcher.UIThread.RunJobs();
            }

            Assert.True(saved.Task.IsCompleted, "the sale was not saved within 10 s");
            var sales = Locator.Current.GetRequiredService<IOperationHeaderRepository>();
            Assert.Equal(2.5M, sales.GetStockRecords(id).Sum(s => s.Qty));
            // Picks today's sale containing this item from among any other operations in the
            // database.
            var sale = (await sales.GetOperationsAsync(DateTime.Today, DateTime.Today.AddDays(1), 0, 0)).Single(o => o.Details.Any(d => d.Item.Id == id));
            Assert.Equal(EOperTypes.Sale, sale.OperType);
            Assert.StartsWith("ST000001-0001-", sale.USN);
            // The receipt is read from the journal document named after the sale's receipt number,
            // padded to seven digits.
            string receipt = File.ReadAllText(DeviceJournal.DocumentPath("ST000001", "receipt-" + sale.ReceiptNumber.ToString("0000000")));
            Assert.Contains(name, receipt);
            Assert.Contains("CHANGE 5.00", receipt);
            // No order line with a non-zero item id remains, so the order was emptied after the
            // sale.
            Assert.DoesNotContain(touch.Order.Items, l => l.Item.Id != 0);
        }

        [AvaloniaFact]
        public async Task Delivery_opened_from_the_menu_routes_a_scan_to_the_box_or_cell_in_use_of_the_view_model_on_screen()
        {
            var scanner = new Scanner();
            // The test's scanner shadows the registered scan service, so the test can raise scans
            // itself.
            Locator.CurrentMutable.Register(() => scanner, typeof(BuildingBlocks.Services.Scan.IScanService));
            try
            {
                var view = (Views.Operations.BaseOperationView)Locator.Current.GetRequiredService<Infrastructure.Services.Navigation.IAvaloniaNavigationService>()
                    .NavigateTo(typeof(ViewModels.Operations.DeliveryViewModel).FullName);
                var screen = (ViewModels.Operations.DeliveryViewModel)view.DataContext;
                // Showing the view in a window gives it a visual tree and focus, which the partner
                // box and grid checks rely on.
                new Avalonia.Controls.Window { Content = view }.Show();
                // Waits up to about 5 s for the delivery screen to load its items.
                for (int i = 0; i < 100 && screen.Items.Count == 0; i++)
                {
                    await Task.Delay(50);
                    Dispatcher.UIThread.RunJobs();
                }

                // The partner box in use takes the scan (a discount card).
                var partnerBox = Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(view).OfType<TextBox>().First(b => b.Name == "PART_OperationPartnerTextBox");
                partnerBox.Focus();
                Dispatcher.UIThread.RunJobs();
                Assert.Same(partnerBox, view.ActiveOperationPartnerTextBox);

                // The order's name cell being edited takes it: the code goes in the cell and searches the screen's items.
                var orders = Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(view).OfType<AvaloniaControls11.Controls.Extensions.AxisDataGrid>().First(g => g.Name == "PART_OrdersTable");
                // Starting an edit in the first editable column makes the orders table cell the
                // scan target, which clears the active partner box.
                orders.CellBeginEdit(view.EditableColumnsIndexes[0]);
                Dispatcher.UIThread.RunJobs();
                Assert.Null(view.ActiveOperationPartnerTextBox);
                scanner.Scan("NO SUCH ITEM");
                Dispatcher.UIThread.RunJobs();
                Assert.Equal("NO SUCH ITEM", view.OrdersTableCell.Text);
                Assert.Empty(screen.Items);
            }
            finally
            {
                Locator.CurrentMutable.UnregisterCurrent(typeof(BuildingBlocks.Services.Scan.IScanService));
            }
        }

        [AvaloniaFact]
        public void Sale_payment_panel_shows_the_change_of_the_sum_typed()
        {
            var view = Locator.Current.GetRequiredService<Infrastructure.Services.Navigation.IAvaloniaNavigationService>()
                .NavigateTo(typeof(ViewModels.Operations.SaleViewModel).FullName);
            var sale = (ViewModels.Operations.SaleViewModel)view.DataContext;
            new Avalonia.Controls.Window { Content = view }.Show();
            // The payment panel is made visible before its controls are searched for.
            sale.IsPaymentPanelVisible = true;
            // Finds the StackPanel whose AxisTextBlock carries the given translation key and
            // returns the control beside that label, its second child. Single throws if no panel
            // or several panels carry the key.
            Control Beside(string label) => Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(view).OfType<StackPanel>()
                .Single(p => p.Children.OfType<AvaloniaControls11.Controls.Extensions.AxisTextBlock>().Any(t => t.LocalizeTextKey == label)).Children[1];

            ((TextBox)Beside("strAmountToPay")).Text = "50";
            // Running the dispatcher jobs lets the typed sum reach the view model and update the
            // change text.
            Dispatcher.UIThread.RunJobs();
            var change = (TextBlock)Beside("strChange");
            Assert.True(change.IsEffectivelyVisible);
            Assert.Equal(sale.Change, change.Text);
            // The change shown is the typed 50 less the order total, written in the current
            // culture's format.
            Assert.Equal(50M - sale.Order.TotalAmount, decimal.Parse(change.Text, System.Globalization.CultureInfo.CurrentCulture));
        }

        [AvaloniaFact]
        public async Task Touch_screen_opened_from_the_menu_fills_a_page_with_as_many_tiles_as_fit()
        {
            var items = Locator.Current.GetRequiredService<IItemRepository>();
            // Adds Tile items only until at least three items exist, because the database may
            // already hold some.
            for (int i = (await items.GetItemsAsync()).Count; i < 3; i++)
            {
                await items.AddItemAsync(new DataBase.Entities.Item { Code = "Tile" + i, Name = "Tile" + i, Measure = "pcs.",
                    Group = new DataBase.Entities.ItemsGroup { Id = 1 }, VATGroup = new DataBase.Entities.VATGroup { Id = 2 } });
            }

            var view = Locator.Current.GetRequiredService<Infrastructure.Services.Navigation.IAvaloniaNavigationService>()
                .NavigateTo(typeof(TouchScreenViewModel).FullName);
            var touch = (TouchScreenViewModel)view.DataContext;
            // The fixed 1360 x 768 window sets the size of the tiles area, which the page size is
            // computed from.
            new Avalonia.Controls.Window { Content = view, Width = 1360, Height = 768 }.Show();
            // Waits for at least three tiles on the first page.
            for (int i = 0; i < 100 && touch.ItemsSection.Count < 3; i++)
            {
                await Task.Delay(50);
                Dispatcher.UIThread.RunJobs();
            }

            // 412 x 570 of tiles area hold 2 x 5 tiles of 150 x 100.
            Assert.True(touch.ItemsCountPerSection >= 10, $"page of {touch.ItemsCountPerSection}");
            Assert.True(touch.ItemsSection.Count >= 3, $"{touch.ItemsSection.Count} tiles shown");

            // A search typed into the box leaves its item alone on the page.
            Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(view).OfType<TextBox>().Single(t => t.Name == "PART_SearchItemsTextBox").Text = "Tile2";
            // Waits until the search filter leaves a single tile.
            for (int i = 0; i < 100 && touch.ItemsSection.Count != 1; i++)
            {
                await Task.Delay(50);
                Dispatcher.UIThread.RunJobs();
            }

            Assert.Equal("Tile2", Assert.Single(touch.ItemsSection).Name);

            // The keypad's backspace deletes before the caret, and the next digit goes where the deleted one was.
            touch.AmountToPay = "12.50";
            // Trace: from 12.50, caret 2 and Back delete the 2, giving 1.50, and 9 takes its
            // place, giving 19.50. Then caret 5 and Back delete the final 0, and 7 replaces it,
            // giving 19.57.
            foreach ((int caret, string digit) in new[] { (2, "9"), (5, "7") })
            {
                touch.CaretIndex = caret;
                touch.DigitalKeyCommand.Execute(Key.Back).Subscribe();
                touch.DigitalKeyCommand.Execute(digit).Subscribe();
            }

            Assert.Equal("19.57", touch.AmountToPay);
        }

        /// <summary>A scanner whose reads the test makes.</summary>
        private sealed class Scanner : BuildingBlocks.Services.Scan.IScanService
        {
            public event Action<string> SendScannedDataEvent;

            /// <summary>
            /// Start reports success at once, since there is nothing to open.
            /// </summary>
            public bool Start() => true;

            /// <summary>
            /// Raises the event the screen listens to, in the same way a real read would.
            /// </summary>
            public void Scan(string code) => SendScannedDataEvent?.Invoke(code);
        }

        /// <summary>Scales with 1.5 kg on them.</summary>
        private sealed class Scales : IScalesService<EScalesModels>
        {
            /// <summary>
            /// The touch sale turns this 1500 into an order quantity of 1.5.
            /// </summary>
            public Task<int> GetWeightAsync() => Task.FromResult(1500);
        }
    }
}
