/*
 * End-to-end tests that build the invoice, cash register, exchange and reports view models over a
 * TestEnvironment of repositories, settings and translation. Dialogs and printing are replaced by
 * fakes made with Fake<T>.Create. Tests store sales through StoreSaleAsync, run screen commands
 * with Run, and wait with Until for background work to show up in screen state or in files. File
 * dialogs are answered from the pickedFiles queue, so a test enqueues a path before each command
 * that asks for one. Each instance gets its own temporary folder, which Dispose deletes along with
 * the environment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using AvaloniaControls11.Controls.PrintForm.Models;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels;
using AxisInfrastructure.ViewModels.Documents;
using AxisInfrastructure.ViewModels.Reports;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Printing;
using Common.Helpers;
using DataBase.Repositories;
using Infrastructure.Models.Payment;
using Infrastructure.Services.Document;
using Infrastructure.Services.Exchange;
using Infrastructure.Services.Models;
using Infrastructure.Services.Payment;
using Infrastructure.Services.Payment.Receipts;
using Infrastructure.Services.Report.Bulgaria;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;
using Telbebex.ExchangeDataService.Enums;
using Xunit;

namespace AxisInfrastructure.Tests
{
    /// <summary>
    /// The invoice, cash register, exchange and reports screens as the program builds them, on its own services.
    /// </summary>
    public class DocumentScreensTests : IDisposable
    {
        /// <summary>
        /// One temporary folder per test instance holds exported files, receipts and device
        /// journals; Dispose deletes it recursively with its contents.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("screens-").FullName;
        private readonly TestEnvironment env = new();
        /// <summary>
        /// Each file dialog dequeues one path, and Dequeue throws on an empty queue, so a test must
        /// queue exactly the paths its commands will ask for.
        /// </summary>
        private readonly Queue<string> pickedFiles = new();

        public void Dispose()
        {
            env.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>Dialogs: messages are kept, file dialogs answer with the next queued path.</summary>
        private IDialogBoxService Dialogs => Fake<IDialogBoxService>.Create((m, a) => m.Name switch
        {
            "ShowSaveFileDialogAsync" => Task.FromResult<string>(pickedFiles.Dequeue()),
            "ShowOpenFileDialogAsync" => Task.FromResult(new[] { pickedFiles.Dequeue() }),
            _ => RecordDialog(a),
        });

        /// <summary>
        /// Records the first argument's text, or null when there is none, and answers Yes so flows
        /// that wait for a confirmation go on.
        /// </summary>
        private Task<EDialogBoxResults> RecordDialog(object[] args)
        {
            env.Dialogs.Add(args.FirstOrDefault()?.ToString());
            return Task.FromResult(EDialogBoxResults.Yes);
        }

        /// <summary>
        /// GetPrinters returns a single printer and every other call returns null; the property
        /// builds a new fake on each read.
        /// </summary>
        private static IPrintService Printer => Fake<IPrintService>.Create((m, a) => m.Name == "GetPrinters" ? new List<string> { "Office" } : null);

        /// <summary>
        /// Builds a new DocumentService on each call, passing null for its last two constructor
        /// arguments.
        /// </summary>
        private DocumentService Documents() => new(env.Settings, env.Logger, env.Translation, null, null);

        /// <summary>
        /// Casts to ReactiveCommand&lt;Unit, Unit&gt;, which throws InvalidCastException for
        /// commands of other types, then awaits the result of Execute.
        /// </summary>
        private static async Task Run(IReactiveCommand command) => await ((ReactiveCommand<Unit, Unit>)command).Execute();

        /// <summary>
        /// Polls done every 20 ms up to 500 times, about ten seconds, then asserts it; state, when
        /// given, supplies the failure message so a timeout shows what the screen reported.
        /// </summary>
        private static async Task Until(Func<bool> done, Func<string> state = null)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                await Task.Delay(20);
            }

            Assert.True(done(), state?.Invoke());
        }

        /// <summary>Stores a sale of a new item to the client company; its id.</summary>
        private async Task<int> StoreSaleAsync(long acct, DateTime date, decimal qty)
        {
            var partners = new PartnerRepository(env.Options);
            // The partner is created only once, looked up by its tax number, so several sales in
            // one test share one client.
            if (await partners.GetPartnerByKeyAsync("831642181") is null)
            {
                await partners.AddPartnerAsync(new DataBase.Entities.Partner { Name = "Client Ltd", Principal = "Owner", TaxNumber = "831642181", VATNumber = "BG831642181",
                    City = "Sofia", Address = "1 Vitosha Blvd", Group = new DataBase.Entities.PartnersGroup { Id = DataBase.DatabaseContext.BaseRecordId } });
            }

            // acct is appended to the item name and barcode, so each call creates a distinct item.
            IBaseItem item = await env.Items.GetItemByIdAsync(await env.AddItemWithStockAsync("Tea" + acct, "590123412345" + acct, 10, 2));
            // Amount is qty × 5: three units give the 15 that the export check expects, and sales
            // of 1 and 2 units give the report's 15. Returns the new operation's id.
            return await env.Operations.AddOperationAsync(new OperationHeaderModel
            {
                OperType = EOperTypes.Sale, Acct = acct, Date = date, Amount = qty * 5, PaymentType = EPaymentTypes.Cash,
                Partner = await new PartnerRepository(env.Options).GetPartnerByKeyAsync("831642181"),
                Details = new List<IBaseOperationDetails> { new StorageItemModel(string.Empty, 0, item, qty, EOperationSigns.PositiveOperationSign, 2, 5, 0, 0, 0, qty * 5, string.Empty, null) }
            });
        }

        /// <summary>
        /// The subclass adds nothing; it makes the abstract view model constructible with the
        /// environment's services, the fake printer and the given dialogs.
        /// </summary>
        private class InvoiceScreen : AbstractInvoiceViewModel<EGroups>
        {
            public InvoiceScreen(TestEnvironment env, DocumentService documents, IDialogBoxService dialogs)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events, env.Serialization, EGroups.Invoice, env.Operations,
                      env.Documents, documents, Printer, dialogs, env.Serialization, EGroups.Print)
            {
            }
        }

        [AvaloniaFact]
        public async Task An_invoice_of_a_stored_sale_is_issued_and_exported_to_PDF()
        {
            int sale = await StoreSaleAsync(7, DateTime.Now, 2);
            var invoices = new InvoiceScreen(env, Documents(), Dialogs);
            await invoices.RefreshAsync();
            invoices.SelectedItem = invoices.FilteredOperations.Single(d => ((DocumentModel)d).Source.Id == sale);
            // The document number arrives asynchronously after selection, so the test waits for it
            // before printing.
            await Until(() => invoices.DocumentNumber == "1");

            await Run(invoices.PrintCommand);

            Assert.True(invoices.DocumentExist);
            // Printing stored the invoice, and its number 1 leads back to the sale.
            Assert.Equal(sale, (await env.Documents.GetDocumentSourceAsync(EDocumentTypes.dtInvoice, "1")).Id);
            var preview = (BasePrintViewModel)invoices.PrintView.DataContext;
            string pdf = Path.Combine(folder, "invoice.pdf");
            // Export asks for a save path, so the path is queued first.
            pickedFiles.Enqueue(pdf);
            await Run(preview.ExportDocumentCommand);
            await Until(() => File.Exists(pdf));
            // PDF files begin with the %PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        }

        private class CashRegisterScreen : AbstractCashRegisterViewModel
        {
            public CashRegisterScreen(TestEnvironment env, IPaymentService payment)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events, payment)
            {
            }
        }

        [Fact]
        public async Task A_cash_deposit_reaches_the_fiscal_printer_and_its_history()
        {
            // DeviceJournal.Folder is static, so this value stays set after this test.
            DeviceJournal.Folder = folder;
            foreach ((ESettingKeys key, string value) in new[] { (ESettingKeys.Manufacturer, "StandIn"), (ESettingKeys.ModelType, "StandInFiscalPrinter"),
                (ESettingKeys.Protocol, "LAN"), (ESettingKeys.IPAddress, "127.0.0.1"), (ESettingKeys.BaudRate, "0"), (ESettingKeys.Login, "1"),
                (ESettingKeys.Password, "0000"), (ESettingKeys.OperatorCode, "0001") })
            {
                env.Settings.FiscalSettings[key].Value = value;
            }

            // The configuration fake returns the Receipts path for any call. The error fake
            // records its third argument in env.Errors, which the wait message prints. using
            // disposes the service at the end of the test.
            using var payment = new PaymentService(env.Settings, env.Logger, new Operations(env.Operations),
                new ReceiptProvider_FromFile(Fake<BuildingBlocks.Services.Configuration.IConfigurationService>.Create((m, a) => Path.Combine(folder, "Receipts"))), new PaymentTypesProvider(),
                Fake<IErrorProvider<DeviceErrorDescription>>.Create((m, a) => { env.Errors.Add(a[2]?.ToString()); return null; }));
            await payment.InitializeDevicesAsync();
            var cashRegister = new CashRegisterScreen(env, payment) { CashAmount = 25.5 };

            // The deposited 25.5 shows up in the history with two decimals, as 25.50.
            await Run(cashRegister.DepositeCashCommand);
            await Until(() => cashRegister.CommandsHistory.Contains("25.50"), () => cashRegister.CommandsHistory + string.Join("\n", env.Errors));

            Assert.Contains(env.Translation.LocalizeInterface("strReceiptType"), cashRegister.CommandsHistory);
            await Run(cashRegister.Z_ReportCommand);
            // The Z report is written as a file named z-report-* somewhere under the temporary
            // folder, and the wait expects exactly one such file.
            await Until(() => Directory.GetFiles(folder, "z-report-*", SearchOption.AllDirectories).Length == 1);
            Assert.Contains("In drawer 25.50", File.ReadAllText(Directory.GetFiles(folder, "z-report-*", SearchOption.AllDirectories)[0]));
        }

        private class ExchangeScreen : AbstractExchangeViewModel
        {
            public ExchangeScreen(TestEnvironment env, ExchangeService exchange, IDialogBoxService dialogs)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events, exchange, dialogs, new ExchangesRepository(env.Options))
            {
            }
        }

        [Fact]
        public async Task The_exchange_screen_exports_a_month_to_NAP_and_imports_it_back_as_a_Warehouse_Pro_file()
        {
            // Company and shop settings are filled in before the ExchangeService is built.
            foreach ((ESettingKeys key, string value) in new[] { (ESettingKeys.COMPANY_TAXNUMBER, "831642181"), (ESettingKeys.OnlineShopNumber, "RF0000001"),
                (ESettingKeys.OnlineShopType, "1"), (ESettingKeys.OnlineShopDomainName, "shop.example") })
            {
                env.Settings.AppSettings[key].Value = value;
            }

            await StoreSaleAsync(1, new DateTime(2024, 3, 5, 10, 0, 0), 3);
            var models = new ModelsService(env.Operations, env.Items, new ItemsGroupRepository(env.Options), new VATsRepository(env.Options),
                new PartnerRepository(env.Options), new PartnersGroupRepository(env.Options), new PaymentTypesRepository(env.Options), env.Translation, null, env.Events);
            var service = new ExchangeService(env.Settings, new ExchangesRepository(env.Options), null, env.Operations, new VATsRepository(env.Options),
                new PaymentTypesRepository(env.Options), env.Translation, env.Logger, env.Items, new PartnerRepository(env.Options),
                new ItemsGroupRepository(env.Options), new PartnersGroupRepository(env.Options), models, Dialogs);
            var exchange = new ExchangeScreen(env, service, Dialogs) { DateFrom = new DateTime(2019, 12, 1), DateTo = new DateTime(2019, 12, 31) };
            exchange.SelectedExportToItem = exchange.ExportToItems.Single(i => EExchanges.NAP.Equals(i.Value));

            // NAP takes data since 2020 only: the screen says so and asks for no file.
            await Run(exchange.ExportDataCommand);
            // The queue is still empty here, so a save dialog at this point would throw from
            // Dequeue.
            Assert.Contains(env.Translation.LocalizeInterface("msgIsSupportedOnlyFrom2020"), exchange.StatusString);

            string nap = Path.Combine(folder, "nap.xml"), warehouse = Path.Combine(folder, "warehouse.xml");
            pickedFiles.Enqueue(nap);
            (exchange.DateFrom, exchange.DateTo) = (new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // With the range moved onto the stored sale's month, the export asks for the queued
            // path and writes the file.
            await Run(exchange.ExportDataCommand);
            await Until(() => exchange.StatusString.Contains(env.Translation.LocalizeInterface("msgExportIsFinished")), () => exchange.StatusString + string.Join("\n", env.Errors.Concat(env.Dialogs)));
            // 15.00 is the stored sale's 3 × 5.
            Assert.Contains("<ord_total2>15.00</ord_total2>", File.ReadAllText(nap));

            pickedFiles.Enqueue(warehouse);
            exchange.SelectedExportToItem = exchange.ExportToItems.Single(i => EExchanges.EDelta.Equals(i.Value));
            await Run(exchange.ExportDataCommand);
            await Until(() => File.Exists(warehouse), () => exchange.StatusString + string.Join("\n", env.Errors));
            // The exported file's account number 1 is changed to 2 before the file is read back
            // in.
            File.WriteAllText(warehouse, File.ReadAllText(warehouse).Replace("<Acct>1</Acct>", "<Acct>2</Acct>"));

            // The import asks for a file to open and receives the same path again.
            pickedFiles.Enqueue(warehouse);
            exchange.SelectedImportFromItem = exchange.ImportFromItems.Single(i => EExchanges.SkladPro.Equals(i.Value));
            await Run(exchange.ImportDataCommand);
            await Until(() => exchange.StatusString.Contains(env.Translation.LocalizeInterface("msgImportIsFinished")), () => exchange.StatusString);
            // Number 2 is the delivery that carries the imported prices.
            Assert.Equal(new[] { 1L, 3L }, (await env.Operations.GetOperationsAsync(DateTime.MinValue, DateTime.MaxValue, 0, 0)).Where(o => o.OperType == EOperTypes.Sale).Select(o => o.Acct).OrderBy(a => a));
        }

        /// <summary>
        /// Unlike the other screens, this one takes env.DialogBox instead of the queue-backed fake.
        /// </summary>
        private class ReportsScreen : AbstractReportsViewModel<EGroups>
        {
            public ReportsScreen(TestEnvironment env, BulgarianReportsService reports, DocumentService documents)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events, env.Serialization, EGroups.Items, reports, documents,
                      Printer, env.DialogBox, env.Serialization, EGroups.Print)
            {
            }
        }

        [AvaloniaFact]
        public async Task The_sales_report_sums_the_stored_sales_and_opens_its_print_preview()
        {
            await StoreSaleAsync(1, DateTime.Today.AddHours(9), 1);
            await StoreSaleAsync(2, DateTime.Today.AddHours(10), 2);
            var reportsService = new BulgarianReportsService(env.Operations, env.Documents, env.Items, new PartnerRepository(env.Options),
                new PaymentTypesRepository(env.Options), env.Settings, new List<EBulgarianReports> { EBulgarianReports.SalesReport });
            var reports = new ReportsScreen(env, reportsService, Documents());
            // The filter runs from today to tomorrow and covers both sales, stored at 9 and 10
            // today.
            reports.DateFilter.DateFrom = DateTime.Today;
            reports.DateFilter.DateTo = DateTime.Today.AddDays(1);

            // Groups with SubReports are flattened into them and groups without stand for
            // themselves, so the sales report is found at either level.
            reports.SelectedReport = reports.SupportedReports.SelectMany(g => g.SubReports ?? new[] { g }).Single(r => r.ReportKey == (int)EBulgarianReports.SalesReport);
            await Run(reports.GenerateReportCommand);
            // Generation finishes asynchronously, and Source stays null until it does.
            await Until(() => reports.Source != null);

            Assert.Equal(2, reports.Source.Cast<ReportRowModel>().Count());
            // One unit plus two units at 5 each sum to 15 in the single summary row.
            Assert.Equal(15m, reports.SummaryRowSource.Cast<ReportRowModel>().Single().Total);
            await Run(reports.PrintReportCommand);
            // dynamic resolves IsGenerated at run time on whatever type the print view's
            // DataContext has.
            Assert.True(((dynamic)reports.PrintView.DataContext).IsGenerated);
        }
    }
}
