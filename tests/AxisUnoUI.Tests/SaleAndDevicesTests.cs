/*
 * Headless UI tests of the devices page, the sale's payment and the sale's scanned codes. Each
 * screen is built through the navigation service, and its expanders are opened so every section's
 * controls exist. The tests drive the controls found by their localisation keys, then wait with
 * Until, which pumps the dispatcher while polling a condition. The constructor registers the
 * program's services, then puts a recording fake dialog box and a TestScanner on top, so messages
 * can be read back and scans raised by hand. No TestEnvironment is used here. The helpers reuse
 * stored items and partners, and counts are compared before and after rather than taken as
 * absolute values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;
using AvaloniaControls11.Controls.Extensions;
using AxisInfrastructure.Models;
using AxisUnoUI.Services;
using AxisUnoUI.ViewModels;
using AxisUnoUI.ViewModels.Settings;
using AxisUnoUI.Views;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.Navigation;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AxisUnoUI.Tests
{
    /// <summary>The devices page, the sale's payment and the sale's scans, on the screens as the program builds them.</summary>
    public class SaleAndDevicesTests
    {
        /// <summary>
        /// The Calls list of the fake dialog box registered below, so every dialog call of the
        /// test, with its arguments, can be read by Messages.
        /// </summary>
        private readonly List<(string Name, object[] Args)> dialogs;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a new scanner and a new
        /// registration of it.
        /// </summary>
        private readonly TestScanner scanner = new();

        public SaleAndDevicesTests()
        {
            // Register comes first so the RegisterConstant calls below sit on top of what it
            // registered; Splat's GetService returns the latest registration.
            Bootstrapper.Register(Locator.CurrentMutable, Locator.Current);
            var dialogBox = Fake<IDialogBoxService>.Create();
            // The proxy that Create returns is a Fake<IDialogBoxService>. The cast goes through
            // object because the static type is the interface.
            dialogs = ((Fake<IDialogBoxService>)(object)dialogBox).Calls;
            Locator.CurrentMutable.RegisterConstant(dialogBox);
            Locator.CurrentMutable.RegisterConstant<IScanService>(scanner);
        }

        /// <summary>
        /// Fills both sections of the page, saves, and waits until the payment service reports both
        /// devices initialised. It then checks that the fiscal manufacturer is in the settings.
        /// </summary>
        [AvaloniaFact]
        public async Task The_devices_page_chooses_the_fiscal_stand_in_and_the_LAN_card_terminal_and_saves_them_connected()
        {
            Control view = Show(typeof(DeviceSettingsViewModel));
            ComboBox Choice(string section, string label) => Field<ComboBox>(view, section, label);
            // Picks the entry whose value prints as the given text. First throws if the list has
            // no such value, so a renamed option fails here.
            void Pick(ComboBox box, string value) => box.SelectedItem = box.Items.Cast<IKeyValue>().First(i => i.Value.ToString() == value);

            Pick(Choice("strFiscalDevice", "strManufacturer"), "StandIn");
            // The model is chosen by index 0, the first one in the list once the manufacturer is
            // picked.
            Choice("strFiscalDevice", "strModel").SelectedIndex = 0;
            Pick(Choice("strFiscalDevice", "strProtocol"), "Lan");
            Field<TextBox>(view, "strFiscalDevice", "strIPAddress").Text = "127.0.0.1";
            Field<TextBox>(view, "strFiscalDevice", "strOperatorCode").Text = "1";
            // The POS section holds exactly one check box, and Single fails otherwise. It is
            // checked before the terminal's fields are set.
            Section(view, "strPOSTerminal").Children.OfType<CheckBox>().Single().IsChecked = true;
            Pick(Choice("strPOSTerminal", "strManufacturer"), "StandIn");
            Choice("strPOSTerminal", "strModel").SelectedIndex = 0;
            Pick(Choice("strPOSTerminal", "strConnectionType"), "Lan");
            Field<TextBox>(view, "strPOSTerminal", "strIPAddress").Text = "127.0.0.1";
            Field<TextBox>(view, "strPOSTerminal", "strIPPort").Text = "4100";

            var payment = Locator.Current.GetService<IPaymentService>();
            ((System.Windows.Input.ICommand)((DeviceSettingsViewModel)view.DataContext).SaveCommand).Execute(null);
            // The save command's work is not awaited, so Until waits for both flags.
            Assert.True(await Until(() => payment.FiscalDeviceInitialized && payment.POSTerminalInitialized));
            Assert.Equal("StandIn", Locator.Current.GetService<ISettingsService>().FiscalSettings[ESettingKeys.Manufacturer].Value);
        }

        /// <summary>
        /// Messages joins the arguments of all recorded dialog calls, so the localised empty-list
        /// text is found whichever dialog method carried it.
        /// </summary>
        [AvaloniaFact]
        public async Task Payment_on_an_empty_sale_says_the_list_of_items_is_empty()
        {
            Control view = Show(typeof(SaleViewModel));
            ((SaleViewModel)view.DataContext).PerformOperationCommand.Execute().Subscribe();

            Assert.True(await Until(() => Messages().Contains(Text("hintEmptyItemsListOrder"))));
        }

        /// <summary>
        /// An item whose last delivery price is 0 is put on the order by its barcode, and its price
        /// is typed as 2.50. A cash payment of 1 is refused and stores no sale; a payment of 20
        /// stores one sale for 2.50.
        /// </summary>
        [AvaloniaFact]
        public async Task A_price_typed_into_the_cell_is_paid_in_cash_once_the_amount_is_enough()
        {
            Control view = Show(typeof(SaleViewModel));
            var sale = (SaleViewModel)view.DataContext;
            var operations = Locator.Current.GetService<IOperationHeaderRepository>();
            // Reads the day's operations synchronously through Result and keeps only the sales.
            IEnumerable<IBaseOperationHeader> Sales() => operations.GetOperationsAsync(DateTime.Today, DateTime.Today.AddDays(1), 0, 0).Result.Where(o => o.OperType == EOperTypes.Sale);
            await StoredItemAsync("Unpriced item", "4000000000006", 0M);
            await sale.SearchItems("4000000000006");
            // The count before payment is kept because earlier tests may have stored sales in the
            // same database.
            int before = Sales().Count();

            // The price cell is edited as the user types into it.
            var orders = view.GetVisualDescendants().OfType<AxisDataGrid>().Single(g => g.Name == "PART_OrdersTable");
            // The Price column is found by its binding path rather than its position, and editing
            // starts on row 0, the order's only line.
            orders.CellBeginEdit(orders.Columns.IndexOf(orders.Columns.OfType<DataGridTextColumn>().Single(c => ((Avalonia.Data.Binding)c.Binding).Path == "Price")), 0);
            // The editing TextBox exists only after the edit has begun, so the test waits for it.
            Assert.True(await Until(() => orders.GetVisualDescendants().OfType<TextBox>().Any()));
            orders.GetVisualDescendants().OfType<TextBox>().Single().Text = "2.50";
            // Committing writes the typed text into the first line's Price, giving 2.50.
            orders.CommitEdit();
            Assert.Equal(2.50M, sale.Order.Items.First().Price);

            // Opens the payment panel and waits for it. It types the amount into the box whose
            // StackPanel carries the strAmountToPay label, then pays in cash.
            async Task PayCashAsync(string amount)
            {
                sale.PerformOperationCommand.Execute().Subscribe();
                await Until(() => sale.IsPaymentPanelVisible);
                view.GetVisualDescendants().OfType<TextBox>().Single(b => b.Parent is StackPanel panel
                    && panel.Children.OfType<AxisTextBlock>().Any(t => t.LocalizeTextKey == "strAmountToPay")).Text = amount;
                ((System.Windows.Input.ICommand)sale.PaymentSaleCommand).Execute(EPaymentTypes.Cash);
            }

            await PayCashAsync("1");
            Assert.True(await Until(() => Messages().Contains(Text("msgNotEnoughMoney"))));
            // The refused payment of 1 leaves the number of stored sales unchanged.
            Assert.Equal(before, Sales().Count());
            await PayCashAsync("20");
            Assert.True(await Until(() => Sales().Count() == before + 1));
            // The sale with the greatest Acct is taken as the newest, and its amount equals the
            // typed price.
            Assert.Equal(2.50M, Sales().OrderBy(o => o.Acct).Last().Amount);
        }

        /// <summary>
        /// Checks three routes for a scanned code: no box focused puts the item on the order, a
        /// focused partner box sets the customer, and an edited name cell receives the code as
        /// text.
        /// </summary>
        [AvaloniaFact]
        public async Task A_scan_goes_to_the_order_to_the_focused_partner_box_or_to_the_edited_name_cell()
        {
            Control view = Show(typeof(SaleViewModel));
            var sale = (SaleViewModel)view.DataContext;
            int itemId = await StoredItemAsync("Scanned item", "5901234123457", 1.20M);
            var partners = Locator.Current.GetService<IPartnerRepository>();
            // The card customer is added only when absent, because the database outlives a single
            // test.
            if (await partners.GetPartnerByKeyAsync("777123") is null)
            {
                await partners.AddPartnerAsync(new DataBase.Entities.Partner
                {
                    Name = "Card customer", DiscountCard = "777123", Group = new DataBase.Entities.PartnersGroup { Id = DataBase.DatabaseContext.BaseRecordId }
                });
            }

            // No box takes the scan: its item goes on the order.
            scanner.Read("5901234123457");
            // The scan is handled after Read returns, so the test waits until the item's line
            // appears.
            Assert.True(await Until(() => sale.Order.Items.Any(i => i.Item.Id == itemId)));

            // The partner box has the focus: the card sets the partner and nothing goes on the order.
            int lines = sale.Order.Items.Count;
            view.GetVisualDescendants().OfType<AxisTextBox>().Single(b => b.Name == "PART_OperationPartnerTextBox").Focus();
            scanner.Read("777123");
            Assert.True(await Until(() => sale.Order.Customer?.Name == "Card customer"));
            // The card scan added no line, so the count taken before it still holds.
            Assert.Equal(lines, sale.Order.Items.Count);

            // The order's name cell is edited: the code is put there.
            view.GetVisualDescendants().OfType<AxisDataGrid>().Single(g => g.Name == "PART_OrdersTable").CellBeginEdit(2);
            // Waits until SaleView exposes the box of the cell being edited.
            Assert.True(await Until(() => ((SaleView)view).OrdersTableCell != null));
            scanner.Read("ABC123");
            // ABC123 matches no stored item, and the edited cell receives the code as it was read.
            Assert.True(await Until(() => ((SaleView)view).OrdersTableCell.Text == "ABC123"));
        }

        /// <summary>
        /// Navigates to the screen and hosts it in a window. It then opens every Expander so the
        /// controls inside the sections are created, and runs the dispatcher once before the
        /// controls are looked up.
        /// </summary>
        private static Control Show(Type screen)
        {
            Control view = Locator.Current.GetService<IAvaloniaNavigationService>().NavigateTo(screen.FullName);
            new Window { Content = view }.Show();
            foreach (Expander expander in view.GetLogicalDescendants().OfType<Expander>())
            {
                expander.IsExpanded = true;
            }

            Dispatcher.UIThread.RunJobs();
            return view;
        }

        /// <summary>
        /// Finds the expander whose header text block carries the given key and returns its content
        /// as a Grid. Single fails on zero or several matches.
        /// </summary>
        private static Grid Section(Control view, string section) =>
            (Grid)view.GetLogicalDescendants().OfType<Expander>().Single(e => ((AxisTextBlock)e.Header).LocalizeTextKey == section).Content;

        /// <summary>The control beside a label in a section of the devices page.</summary>
        private static T Field<T>(Control view, string section, string label) where T : Control
        {
            Grid grid = Section(view, section);
            // The label fixes the row. For example, strIPAddress in row 3 of its section picks the
            // control at row 3, column 1.
            int row = Grid.GetRow(grid.Children.OfType<AxisTextBlock>().Single(t => t.LocalizeTextKey == label));
            return grid.Children.OfType<T>().Single(c => Grid.GetRow(c) == row && Grid.GetColumn(c) == 1);
        }

        /// <summary>
        /// Localises the key through the same translation service the screens use, so message
        /// checks compare the text actually shown.
        /// </summary>
        private static string Text(string key) => Locator.Current.GetService<ITranslationService>().LocalizeInterface(key);

        /// <summary>
        /// Calls recorded with a null argument array count as having no arguments.
        /// </summary>
        private IEnumerable<object> Messages() => dialogs.SelectMany(c => c.Args ?? Array.Empty<object>());

        private static async Task<bool> Until(Func<bool> condition)
        {
            // Up to 500 rounds of dispatcher jobs with a 10 ms pause, about 5 seconds.
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Dispatcher.UIThread.RunJobs();
                await Task.Delay(10);
            }

            // The condition is checked once more, so a condition met during the last round still
            // counts.
            return condition();
        }

        /// <summary>An item with its barcode, delivered at the given price (a sale takes the last delivery price).</summary>
        private static async Task<int> StoredItemAsync(string name, string barcode, decimal price)
        {
            var items = Locator.Current.GetService<IItemRepository>();
            // An item already stored under the barcode is returned unchanged, with no new
            // delivery, so its price stays as first stored.
            if (await items.GetItemByBarcodeAsync(barcode) is IBaseItem known)
            {
                return known.Id;
            }

            int id = await items.AddItemAsync(new DataBase.Entities.Item
            {
                Code = barcode, Name = name, Barcode = barcode, Measure = "pcs.",
                Group = new DataBase.Entities.ItemsGroup { Id = DataBase.DatabaseContext.BaseRecordId }, VATGroup = new DataBase.Entities.VATGroup { Id = 2 }
            });
            // A purchase dated the day before, of 10 units at the given price; for 1.20 its amount
            // is 12.00. The sale screen takes this delivery price.
            await Locator.Current.GetService<IOperationHeaderRepository>().AddOperationAsync(new OperationHeaderModel
            {
                OperType = EOperTypes.Purchase, Acct = id, Date = DateTime.Now.AddDays(-1), Amount = price * 10, PaymentType = EPaymentTypes.Cash,
                Details = new List<IBaseOperationDetails> { new StorageItemModel(string.Empty, 0, await items.GetItemByIdAsync(id), 10, EOperationSigns.PositiveOperationSign, price, price, 0, 0, 0, price * 10, string.Empty, null) }
            });
            return id;
        }
    }
}
