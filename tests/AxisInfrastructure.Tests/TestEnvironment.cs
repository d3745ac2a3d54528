/*
 * Gives each test a migrated SQLite database that lives in memory for as long as the environment's
 * single open connection. The program's settings, translation, events and validation services are
 * built on it, and the translation and events services are also registered in Splat's locator.
 * Fake builds any interface as a DispatchProxy whose calls all go to one handler, and it fills in
 * defaults where the handler returns null. TestSerialization and TestConfiguration supply a
 * serialization service over the same database and a configuration with fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Headless;
using AxisDomain.Enums;
using AxisDomain.States;
using AxisInfrastructure.Enums;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Translation;
using DataBase;
using DataBase.Repositories;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.Serialization;
using Infrastructure.Services.Settings;
using Infrastructure.Services.Translation;
using Infrastructure.Services.Validation;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Splat;
using Telbebex.CommonLibrary.Enums;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(AxisInfrastructure.Tests.TestApp))]

// The stages that take their services from Splat's locator see the environment registered last.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AxisInfrastructure.Tests
{
    public class TestApp : Application
    {
        /// <summary>
        /// The entry the headless test framework calls, through the assembly attribute above, to
        /// start an application with no window system.
        /// </summary>
        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    /// <summary>
    /// Used as the group type of the serialization service below.
    /// </summary>
    public enum EGroups { Print, Sale, Items, Partners, Invoice }

    /// <summary>
    /// A migrated SQLite database in memory with the program's repositories and services on it.
    /// </summary>
    public sealed class TestEnvironment : IDisposable
    {
        /// <summary>
        /// The database exists only while this connection is open; Options reuses it, so every
        /// context and repository sees the same data, and Dispose drops it.
        /// </summary>
        private readonly SqliteConnection connection;

        public TestEnvironment()
        {
            connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            Options = new DbContextOptionsBuilder<DbContext>().UseSqlite(connection).Options;
            // Applies the migrations once so the schema exists before any service reads it.
            using (var context = new DatabaseContext(Options))
            {
                context.Database.Migrate();
            }

            Translation = new TranslationService();
            Events = new EventsAggregator();
            // Built after translation and events, which it takes; the validation service then
            // takes the settings.
            Settings = new SettingsService(new SettingsRepository(Options), Translation, Events, typeof(TestEnvironment));
            Validation = new ValidationService(Settings);
            Configuration = new TestConfiguration();
            Splat.Locator.CurrentMutable.RegisterConstant<ITranslationService>(Translation);
            Splat.Locator.CurrentMutable.RegisterConstant<IEventsAggregator>(Events);
        }

        public DbContextOptions<DbContext> Options { get; }
        public TranslationService Translation { get; }
        public EventsAggregator Events { get; }
        public SettingsService Settings { get; }
        public ValidationService Validation { get; }
        public TestConfiguration Configuration { get; }
        public List<string> Dialogs { get; } = new();
        public List<string> Errors { get; } = new();

        /// <summary>
        /// Each access builds a new repository over the shared options.
        /// </summary>
        public OperationHeaderRepository Operations => new(Options);
        public StoreRepository Stores => new(Options);
        public ItemRepository Items => new(Options);
        public DocumentsRepository Documents => new(Options);

        /// <summary>
        /// Every call records its first argument's text, or null, and answers Yes to a yes/no
        /// question and OK to anything else; each access builds a new fake, but all of them write
        /// to the same Dialogs list.
        /// </summary>
        public BuildingBlocks.Services.DialogBox.IDialogBoxService DialogBox => Fake<BuildingBlocks.Services.DialogBox.IDialogBoxService>.Create((m, a) =>
        {
            Dialogs.Add(a.FirstOrDefault()?.ToString());
            return Task.FromResult(m.Name == "ShowYesNoDialogAsync" ? EDialogBoxResults.Yes : EDialogBoxResults.OK);
        });

        /// <summary>
        /// Records every logger call, not only errors, as its arguments joined with " | "; for
        /// ("a", null) that gives "a | ".
        /// </summary>
        public BuildingBlocks.Services.Logger.ILoggerService Logger => Fake<BuildingBlocks.Services.Logger.ILoggerService>.Create((m, a) =>
        {
            Errors.Add(string.Join(" | ", a.Select(x => x?.ToString())));
            return null;
        });

        public ISerializationService<EGroups, ESerializationKeys> Serialization => new TestSerialization(new SerializationRepository(Options));

        /// <summary>Stores an item with a stock lot of <paramref name="qty"/> at <paramref name="price"/>; returns its id.</summary>
        public async Task<int> AddItemWithStockAsync(string name, string barcode, decimal qty, decimal price)
        {
            // The item goes into the base group with VAT group id 2, and the store lot is then
            // added as a purchase of qty at price for the item read back by its new id.
            int id = await Items.AddItemAsync(new DataBase.Entities.Item
            {
                Code = name, Name = name, Barcode = barcode, Measure = "pcs.",
                Group = new DataBase.Entities.ItemsGroup { Id = DatabaseContext.BaseRecordId }, VATGroup = new DataBase.Entities.VATGroup { Id = 2 }
            });
            await Stores.AddAsync(new AxisInfrastructure.Models.StoreModel(0, EOperTypes.Purchase, null, await Items.GetItemByIdAsync(id), qty, price));
            return id;
        }

        public void Dispose() => connection.Dispose();
    }

    /// <summary>An interface whose members all answer through one handler (member, arguments).</summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        private Func<MethodInfo, object[], object> handler;

        /// <summary>
        /// DispatchProxy creates a type deriving from Fake&lt;T&gt; that implements T; the cast
        /// through object reaches that instance so its handler can be set.
        /// </summary>
        public static T Create(Func<MethodInfo, object[], object> handler)
        {
            T proxy = Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy).handler = handler;
            return proxy;
        }

        /// <summary>
        /// Property getters and event subscriptions arrive as methods named get_X and add_X, which
        /// is how the tests' handlers tell them apart.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            // A call with no arguments passes an empty array, so handlers can index or enumerate
            // it without a null check.
            object result = handler(method, args ?? Array.Empty<object>());
            // A null answer for a value-type result becomes that type's default: false for bool, 0
            // for numbers and enums.
            if (result is null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
            {
                return Activator.CreateInstance(method.ReturnType);
            }

            // A null answer for a plain Task becomes a completed task so callers can await it;
            // other reference results, Task<T> included, stay null.
            return result ?? (method.ReturnType == typeof(Task) ? Task.CompletedTask : null);
        }
    }

    public class TestSerialization : AbstractSerializationService<EGroups, ESerializationKeys>
    {
        public TestSerialization(ISerializationRepository storage) : base(storage)
        {
        }

        public override void InitSerializationData(EGroups group)
        {
            // Distinct drops enum names that share a value, which ToDictionary would reject as
            // duplicate keys; each key's stored value is loaded synchronously by the group's and
            // key's names.
            serializationData = Enum.GetValues<ESerializationKeys>().Distinct().ToDictionary(k => k, k => (BuildingBlocks.Services.Serialization.ISerializationElement)
                new SerializationElement<EGroups, ESerializationKeys>(storage, k, group, storage.GetValueAsync(group.ToString(), k.ToString()).GetAwaiter().GetResult()));
        }
    }

    public class TestConfiguration : AxisInfrastructure.Services.Configuration.IConfigurationService
    {
        public bool IsDatabaseExist => true;
        public ESolutions SolutionData => ESolutions.My100R;
        /// <summary>
        /// Points at the system temp folder; the other paths are empty, and DatabasePath is
        /// settable for tests that need a database file.
        /// </summary>
        public string AppLocation => System.IO.Path.GetTempPath();
        public string AppName => "Test";
        public string LogFilePath => string.Empty;
        public string LogoPath => string.Empty;
        public string CommunicationHistoryPath => string.Empty;
        public string DatabasePath { get; set; } = string.Empty;
        public string DatabaseName => string.Empty;
        public string ReceiptTemplatesPath => string.Empty;
        public DbContextOptions<DbContext> GetDatabaseOptions() => null;
        public string Logo { get; set; }
        public string DocumentHeader { get; set; }
        public string DocumentFooter { get; set; }
        public string BackupFolderPath => string.Empty;
        public string LessonsURL => string.Empty;
        public string NewAppURL => string.Empty;
        public EDomainTypes DomainType => EDomainTypes.Nomenclature;
        public EDomainModes DomainMode => EDomainModes.Single;
        public ELotMethods LotMethod => ELotMethods.None;
        public EPurchasePriceModes NomenclaturePriceMode => EPurchasePriceModes.ByLots;
        /// <summary>
        /// Four operations carry a price mode: three by lots, and purchase waybills by the current
        /// lots price.
        /// </summary>
        public IReadOnlyDictionary<EOperTypes, EPurchasePriceModes> OperationsPriceMode { get; } = new Dictionary<EOperTypes, EPurchasePriceModes>
        {
            { EOperTypes.SaleWaybill, EPurchasePriceModes.ByLots }, { EOperTypes.Refund, EPurchasePriceModes.ByLots },
            { EOperTypes.RevisionSurplus, EPurchasePriceModes.ByLots }, { EOperTypes.PurchaseWaybill, EPurchasePriceModes.ByCurentLotsPrice },
        };
        public IReadOnlyList<EControlStates> ControlStates { get; } = new List<EControlStates> { EControlStates.POS };
    }
}
