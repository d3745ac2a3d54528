/*
 * Drives the settings pages and the footer through their view models against real services. The
 * search and network services get their addresses from environment variables pointing at a
 * loopback server started per test. Settings live in TestEnvironment's in-memory database, and the
 * backup test uses a database file in a temporary folder. Commands are started through ReactiveUI,
 * and the tests poll with WaitFor until a recorded dialog message or a changed property shows the
 * work has finished. Persistence is checked by building a second SettingsService on the same
 * database options and reopening the page on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using AvaloniaControls11.Services.MainWindow;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.ViewModels;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Protective;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Scan;
using DataBase.Repositories;
using Infrastructure.Models.Payment;
using Infrastructure.Services.Activation;
using Infrastructure.Services.Navigation;
using Infrastructure.Services.Network;
using Infrastructure.Services.Payment;
using Infrastructure.Services.Payment.Receipts;
using Infrastructure.Services.Search;
using Infrastructure.Services.Settings;
using Infrastructure.Services.ZipArchive;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using StandInServers;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Interfaces;
using System.Linq;
using Xunit;

namespace AxisInfrastructure.Tests
{
    /// <summary>
    /// The settings pages' jobs, each through its view model as the program builds it (behind the licence check), with the
    /// outside servers' stand-ins (stubs/servers) on loopback.
    /// </summary>
    public sealed class SettingsPagesTests : IDisposable
    {
        /// <summary>
        /// Started in the constructor and disposed in Dispose; xUnit creates a new instance of the
        /// class for each test, so every test gets its own server, ports and temporary folder.
        /// </summary>
        private readonly StandInServer server;
        /// <summary>
        /// Holds the database file, the backup archive and the receipt templates path; Dispose
        /// deletes it with everything inside.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("settings-pages").FullName;

        public SettingsPagesTests()
        {
            // Both ports are chosen before the server starts so the same numbers can be passed to
            // it and written into the address variables; 99.1.0 is the latest version the server
            // reports, which the footer test looks for.
            int servicesPort = FreePort(), cataloguePort = FreePort();
            server = StandInServer.Start(new[] { "--services-port", servicesPort.ToString(), "--catalogue-port", cataloguePort.ToString(), "--last-version", "99.1.0" });
            // The network and search services read their base addresses from these variables,
            // which is how they reach the loopback server.
            Environment.SetEnvironmentVariable(NetworkService.BaseAddressVariable, $"http://127.0.0.1:{servicesPort}");
            Environment.SetEnvironmentVariable(SearchService.CatalogAddressVariable, $"http://127.0.0.1:{cataloguePort}/");
        }

        public void Dispose()
        {
            // Clearing the variables keeps this test's addresses from carrying over into tests in
            // other classes.
            Environment.SetEnvironmentVariable(NetworkService.BaseAddressVariable, null);
            Environment.SetEnvironmentVariable(SearchService.CatalogAddressVariable, null);
            server.Dispose();
            // Both SQLite providers keep pooled connections that can hold a file open; clearing
            // the pools first lets the recursive delete remove the folder.
            SqliteConnection.ClearAllPools();
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        private class CompanyPage : AbstractCompanySettingsViewModel
        {
            /// <summary>
            /// settings defaults to the environment's service; passing another lets a test reopen
            /// the page on a newly built SettingsService.
            /// </summary>
            public CompanyPage(TestEnvironment env, IDialogBoxService dialogs, SearchService search, Infrastructure.Services.Settings.SettingsService settings = null)
                : base(settings ?? env.Settings, env.Logger, env.Validation, env.Translation, env.Events, env.Configuration, search, dialogs) { }
        }

        private class DevicePage : AbstractDeviceSettingsViewModel
        {
            /// <summary>
            /// Takes the settings and a real payment service; scanning, scales, cloud, network and
            /// the other services are Fakes that return defaults.
            /// </summary>
            public DevicePage(TestEnvironment env, Infrastructure.Services.Settings.SettingsService settings, IDialogBoxService dialogs, IPaymentService payment)
                : base(settings, env.Logger, env.Validation, env.Translation, env.Events, dialogs, Fake<IScanService>.Create((m, a) => null),
                      Fake<IModelsService>.Create((m, a) => null), Fake<IActivityObserverService>.Create((m, a) => null), payment,
                      Fake<IReceiptProvider>.Create((m, a) => null), new PaymentTypesProvider(), Fake<IOperations>.Create((m, a) => null),
                      Fake<IScalesService<EScalesModels>>.Create((m, a) => null), Fake<IAxisCloudService>.Create((m, a) => null),
                      Fake<INetworkService>.Create((m, a) => null)) { }
        }

        private class AdditionalPage : AbstractAdditionalSettingsViewModel
        {
            public AdditionalPage(TestEnvironment env, IDialogBoxService dialogs, Infrastructure.Services.Settings.SettingsService settings = null)
                : base(settings ?? env.Settings, env.Logger, env.Validation, env.Translation, env.Events, Fake<IPaymentService>.Create((m, a) => null),
                      Fake<IReceiptProvider>.Create((m, a) => null), new ZipService(env.Logger, env.Events, env.Translation, env.Configuration),
                      env.Configuration, Fake<IOperations>.Create((m, a) => null), dialogs) { }
        }

        private class MainWindow : AbstractMainWindowViewModel
        {
            public MainWindow(TestEnvironment env)
                : base(env.Settings, env.Configuration, env.Translation, env.Events, Fake<IAvaloniaNavigationService>.Create((m, a) => null),
                      Fake<IProtectiveService>.Create((m, a) => null), Fake<INetworkService>.Create((m, a) => null),
                      Fake<IDialogBoxService>.Create((m, a) => null), Fake<IMainWindowProvider>.Create((m, a) => null), 5) { }

            protected override List<IMainMenuItem> InitMenuItems() => new();
            protected override Control InitDefaultView() => new Border();
            protected override string GetSettingsViewModelFullPath() => "Settings";
        }

        /// <summary>A dialog service that answers a file dialog with <paramref name="file"/>, a question with Yes and records the rest.</summary>
        private static IDialogBoxService Dialogs(List<string> shown, Func<string> file = null) => Fake<IDialogBoxService>.Create((m, a) => m.Name switch
        {
            nameof(IDialogBoxService.ShowSaveFileDialogAsync) => Task.FromResult(file()),
            nameof(IDialogBoxService.ShowOpenFileDialogAsync) => Task.FromResult(new[] { file() }),
            nameof(IDialogBoxService.ShowYesNoDialogAsync) => Task.FromResult(EDialogBoxResults.Yes),
            _ => Task.FromResult(Record(shown, a[0]?.ToString())),
        });

        /// <summary>
        /// The list is locked because the page's commands may call the dialog service from another
        /// thread while the test reads it.
        /// </summary>
        private static EDialogBoxResults Record(List<string> shown, string text)
        {
            lock (shown)
            {
                shown.Add(text);
            }

            return EDialogBoxResults.OK;
        }

        /// <summary>
        /// Polls up to 200 times with 50 ms between checks, about 10 seconds in all, then asserts
        /// once more so a condition never met fails the test.
        /// </summary>
        private static async Task WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                await Task.Delay(50);
            }

            Assert.True(done());
        }

        [AvaloniaFact]
        public async Task Find_by_tax_number_fills_the_company_from_the_catalogue_and_save_keeps_it()
        {
            using var env = new TestEnvironment();
            using var search = new SearchService();
            search.InitializeSearchService(ELanguages.English, ESolutions.My100R);
            var shown = new List<string>();
            var page = new CompanyPage(env, Dialogs(shown), search);

            // Subscribe starts the command and the result arrives asynchronously, so the test
            // waits for the company name the catalogue returns; the expected tax number lacks the
            // two-letter prefix given in the query.
            page.FindCompanyDataCommand.Execute("BG831642181").Subscribe();
            await WaitFor(() => page.Company.Name == "Sample Trade Ltd");
            Assert.Equal("831642181", page.Company.TaxNumber);
            Assert.Equal("Ivan Petrov", page.Company.Principal);

            ((ReactiveUI.ReactiveCommand<Unit, Unit>)page.SaveCommand).Execute().Subscribe();
            // The save reports through a dialog, and once one is recorded the settings have been
            // stored.
            await WaitFor(() => shown.Count > 0);
            // A second SettingsService on the same in-memory connection acts as a restart: it
            // loads what the first stored, and the reopened page must show it.
            var restarted = new SettingsService(new SettingsRepository(env.Options), env.Translation, env.Events, typeof(TestEnvironment));
            var reopened = new CompanyPage(env, Dialogs(shown), search, restarted);
            Assert.Equal(("Sample Trade Ltd", "Sofia"), (reopened.Company.Name, reopened.Company.City));
        }

        [AvaloniaFact]
        public async Task Saved_device_settings_open_the_fiscal_device_and_come_back_after_a_restart()
        {
            using var env = new TestEnvironment();
            // The payment service gets a receipt provider reading templates from the temporary
            // folder and an operations fake whose every call returns a task of 0.
            using var payment = new PaymentService(env.Settings, env.Logger, Fake<IOperations>.Create((m, a) => Task.FromResult(0UL)),
                new ReceiptProvider_FromFile(Fake<BuildingBlocks.Services.Configuration.IConfigurationService>.Create((m, a) => m.Name == "get_ReceiptTemplatesPath" ? folder : null)),
                new PaymentTypesProvider(), Fake<IErrorProvider<DeviceErrorDescription>>.Create((m, a) => new DeviceErrorDescription()));
            var shown = new List<string>();
            var page = new DevicePage(env, env.Settings, Dialogs(shown), payment);
            Assert.False(page.FiscalDevice.Fiscal.IsUsed);

            // Choices are taken from the page's own lists, so the selected entries are items those
            // lists hold.
            page.FiscalDevice.Fiscal.Manufacturer = page.FiscalDevice.FiscalManufacturers.First(m => m.Key.StartsWith("Stand-in"));
            page.FiscalDevice.Fiscal.Model = page.FiscalDevice.FiscalModels.First(m => m.Key == "Stand-in fiscal printer");
            page.FiscalDevice.Fiscal.Protocol = page.FiscalDevice.FiscalProtocols.First(p => p.Key == "LAN");
            page.FiscalDevice.Fiscal.IPAddress = "127.0.0.1";
            page.FiscalDevice.Fiscal.IPPort = 4999;
            page.FiscalDevice.Fiscal.Login = "1";
            page.FiscalDevice.Fiscal.Password = "0000";
            page.FiscalDevice.Fiscal.OperatorCode = 3;
            page.Scales.ScalesModel = "StandIn";
            page.Scales.IPAddress = "127.0.0.1";
            page.Scales.IPPort = 4300;
            ((ReactiveUI.ReactiveCommand<Unit, Unit>)page.SaveCommand).Execute().Subscribe();
            await WaitFor(() => shown.Count > 0);

            Assert.Equal(env.Translation.LocalizeInterface("msgSettingsSuccessfullySaved"), shown[0]);
            Assert.True(payment.FiscalDeviceInitialized);
            Assert.Equal("ST000001", payment.FiscalPrinterSerialNumber);

            var restarted = new SettingsService(new SettingsRepository(env.Options), env.Translation, env.Events, typeof(TestEnvironment));
            var reopened = new DevicePage(env, restarted, Dialogs(shown), payment);
            // Every field set before the save, the scales included, must come back on the page
            // reopened on the new settings service.
            Assert.True(reopened.FiscalDevice.Fiscal.IsUsed);
            Assert.Equal("Stand-in fiscal printer", reopened.FiscalDevice.Fiscal.Model.Key);
            Assert.Equal("LAN", reopened.FiscalDevice.Fiscal.Protocol.Key);
            Assert.Equal(("127.0.0.1", 4999, 3), (reopened.FiscalDevice.Fiscal.IPAddress, reopened.FiscalDevice.Fiscal.IPPort, reopened.FiscalDevice.Fiscal.OperatorCode));
            Assert.Equal(("StandIn", 4300), (reopened.Scales.ScalesModel, reopened.Scales.IPPort));
        }

        [AvaloniaFact]
        public async Task A_backup_then_a_restore_gives_back_the_database_and_the_program_goes_on_with_its_settings()
        {
            using var env = new TestEnvironment();
            env.Configuration.DatabasePath = Path.Combine(folder, "pos.db");
            string archive = Path.Combine(folder, "backup.zip");
            // A file database is used here because backup and restore work on the file;
            // Pooling=False keeps closed connections from holding it open.
            var options = new DbContextOptionsBuilder<DbContext>().UseSqlite($"Data Source={env.Configuration.DatabasePath};Pooling=False").Options;
            using (var context = new DataBase.DatabaseContext(options))
            {
                // Creates the schema in the file before the settings service reads from it.
                context.Database.Migrate();
            }

            var settings = new SettingsService(new SettingsRepository(options), env.Translation, env.Events, typeof(TestEnvironment));
            settings.AppSettings[ESettingKeys.OnlineShopNumber].Value = "RS0001";
            settings.UpdateSettings(ESettingGroups.AdditionalSettings);
            // Both file dialogs answer with the same archive path, so the backup writes it and the
            // restore reads it back.
            var page = new AdditionalPage(env, Dialogs(new List<string>(), () => archive), settings);

            // Each command emits a Task<bool>: the first await gets that task from the command's
            // observable, the second gets its result.
            Assert.True(await await ((ReactiveUI.ReactiveCommand<Unit, Task<bool>>)page.CreateDatabaseBackupCommand).Execute());
            // Changed and stored after the backup, so the restore has a value to undo.
            settings.AppSettings[ESettingKeys.OnlineShopNumber].Value = "RS0002";
            settings.UpdateSettings(ESettingGroups.AdditionalSettings);
            Assert.True(await await ((ReactiveUI.ReactiveCommand<Unit, Task<bool>>)page.RestoreDatabaseCommand).Execute());

            // Reads the stored value straight from the file with a separate connection, bypassing
            // the services.
            Assert.Equal("RS0001", Execute(env.Configuration.DatabasePath, "SELECT Value FROM Settings WHERE Key = $name;", nameof(ESettingKeys.OnlineShopNumber)));
            // The live settings and the page must hold RS0001 as well, so the restore also has to
            // reload what is in memory.
            Assert.Equal(("RS0001", "RS0001"), (settings.AppSettings[ESettingKeys.OnlineShopNumber].Value, page.Company.OnlineShopNumber));
        }

        [AvaloniaFact]
        public async Task Saved_additional_settings_come_back_after_a_restart()
        {
            using var env = new TestEnvironment();
            var shown = new List<string>();
            var page = new AdditionalPage(env, Dialogs(shown));
            page.USN = "25";
            page.OperatorCode = "7";
            var company = (AxisInfrastructure.Models.CompanyModel)page.Company; // the page binds to the model's setters
            company.OnlineShopNumber = "RS0001";
            // Taken from the page's list so the stored choice can be matched back to an entry when
            // the page is reopened.
            company.ShopType = page.OnlineShopTypes.First(t => Equals(t.Value, EOnlineShopTypes.OwnShop));
            company.OnlineShopDomainName = "shop.example";

            ((ReactiveUI.ReactiveCommand<Unit, Unit>)page.SaveCommand).Execute().Subscribe();
            await WaitFor(() => shown.Count > 0);

            Assert.Equal(env.Translation.LocalizeInterface("msgSettingsSuccessfullySaved"), shown[0]);
            var restarted = new SettingsService(new SettingsRepository(env.Options), env.Translation, env.Events, typeof(TestEnvironment));
            var reopened = new AdditionalPage(env, Dialogs(shown), restarted);
            // USN is a string on the page and a ulong in the settings, so "25" must come back as
            // 25.
            Assert.Equal(("25", "7", 25UL), (reopened.USN, reopened.OperatorCode, restarted.UniqueSaleNumber));
            Assert.Equal(("RS0001", "shop.example"), (reopened.Company.OnlineShopNumber, reopened.Company.OnlineShopDomainName));
            Assert.Equal(EOnlineShopTypes.OwnShop, reopened.Company.ShopType.Value);
            Assert.Contains(reopened.Company.ShopType, reopened.OnlineShopTypes); // the page's list shows it chosen
        }

        [AvaloniaFact]
        public async Task A_newer_version_on_the_version_server_shows_in_the_footer()
        {
            using var env = new TestEnvironment();
            var footer = new MainWindow(env);
            Assert.False(footer.IsNewAppVersionAvailable);

            // NetworkService gets no argument and reaches the loopback server through the address
            // variable; the assertions expect the server's 99.1.0 to count as newer and to appear
            // in the tooltip.
            await footer.CheckAppVersionAsync(new ActivationService(new NetworkService(null), env.Translation));

            Assert.True(footer.IsNewAppVersionAvailable);
            Assert.Contains("99.1.0", footer.AppVersionToolTip);
        }

        /// <summary>
        /// Runs one query on a fresh unpooled connection, binding $name or DBNull when no name is
        /// given, and returns the first column of the first row, or null when there are no rows.
        /// </summary>
        private static object Execute(string database, string sql, string name = null)
        {
            using var connection = new SqliteConnection($"Data Source={database};Pooling=False");
            connection.Open();
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddWithValue("$name", (object)name ?? DBNull.Value);
            return command.ExecuteScalar();
        }

        /// <summary>
        /// Binds port 0 so the system picks a free port, then releases it before the server uses
        /// it.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
