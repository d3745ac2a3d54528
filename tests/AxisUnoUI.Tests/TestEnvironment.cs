/*
 * Sets up the headless Avalonia application used by the tests, with the Fluent theme and the
 * DataGrid's styles. TestEnvironment opens an in-memory SQLite database, migrates it, and
 * registers the document screens' services on it in Splat's locator. TestScanner lets a test raise
 * scan events, and Fake<T> builds DispatchProxy implementations that record every call and answer
 * with default values. Disposing the environment closes the connection, which discards its
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;
using AxisInfrastructure.Enums;
using AxisUnoUI.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using DataBase;
using DataBase.Repositories;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.Settings;
using Infrastructure.Services.Translation;
using Infrastructure.Services.Validation;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Splat;

[assembly: AvaloniaTestApplication(typeof(AxisUnoUI.Tests.TestApp))]

// The view models take their services from Splat's locator: the environment registered last serves them.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AxisUnoUI.Tests
{
    public class TestApp : Application
    {
        /// <summary>
        /// The AvaloniaTestApplication attribute above points the headless runner at this method,
        /// which configures TestApp on the headless platform.
        /// </summary>
        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

        public override void Initialize()
        {
            Styles.Add(new FluentTheme());
            // The DataGrid's Fluent theme is included so the grids in the views have templates;
            // the base URI is the AxisUnoUI assembly.
            Styles.Add(new StyleInclude(new Uri("avares://AxisUnoUI/")) { Source = new Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml") });
        }
    }

    /// <summary>
    /// A migrated SQLite database in memory, with the services the document screens resolve registered on it
    /// (the program's own serialization service; logger, dialogs, documents and printing answer through fakes).
    /// </summary>
    public sealed class TestEnvironment : IDisposable
    {
        private readonly SqliteConnection connection;

        public TestEnvironment()
        {
            // An in-memory SQLite database lives only while its connection is open. The connection
            // is opened here and held until Dispose, so every context built on Options shares one
            // database.
            connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            Options = new DbContextOptionsBuilder<DbContext>().UseSqlite(connection).Options;
            using (var context = new DatabaseContext(Options))
            {
                // Migration builds the schema and the seed rows before any service touches the
                // database.
                context.Database.Migrate();
            }

            var translation = new TranslationService();
            var events = new EventsAggregator();
            var settings = new SettingsService(new SettingsRepository(Options), translation, events, typeof(TestEnvironment));
            var services = Locator.CurrentMutable;
            services.RegisterConstant<ITranslationService>(translation);
            services.RegisterConstant<IEventsAggregator>(events);
            services.RegisterConstant<ISettingsService>(settings);
            services.RegisterConstant<IValidationService>(new ValidationService(settings));
            // Each fake is a constant: its calls are recorded, and it returns default values or
            // completed tasks.
            services.RegisterConstant(Fake<ILoggerService>.Create());
            services.RegisterConstant(Fake<IDialogBoxService>.Create());
            services.RegisterConstant(Fake<IDocumentService>.Create());
            services.RegisterConstant(Fake<IPrintService>.Create());
            // Register with a factory gives a new repository on the same Options at each resolve,
            // while RegisterConstant shares one instance.
            services.Register<IOperationHeaderRepository>(() => new OperationHeaderRepository(Options));
            services.Register<IDocumentsRepository>(() => new DocumentsRepository(Options));
            services.Register<ISerializationService<ESerializationGroups, ESerializationKeys>>(() =>
                new Services.Serialization.SerializationService(new SerializationRepository(Options)));
        }

        public DbContextOptions<DbContext> Options { get; }

        public void Dispose() => connection.Dispose();
    }

    /// <summary>A scanner the test reads codes with.</summary>
    public class TestScanner : BuildingBlocks.Services.Scan.IScanService
    {
        public event Action<string> SendScannedDataEvent;

        public bool Start() => true;

        /// <summary>
        /// Raises the event synchronously with the code. With no subscriber nothing happens.
        /// </summary>
        public void Read(string code) => SendScannedDataEvent?.Invoke(code);
    }

    /// <summary>An interface whose members do nothing and give default answers; it keeps the calls made.</summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// DispatchProxy builds an object that implements T and routes every member call to Invoke.
        /// </summary>
        public static T Create() => Create<T, Fake<T>>();

        /// <summary>The calls made, each with its arguments.</summary>
        public List<(string Name, object[] Args)> Calls { get; } = new();

        /// <summary>
        /// After recording the call, the answer depends on the return type. A Task gets a completed
        /// task. A Task&lt;R&gt; gets Task.FromResult of R's default, built by reflection because R
        /// is known only at run time; for example, Task&lt;bool&gt; yields a finished task holding
        /// false. Any other value type gets its default instance, and void or a reference type gets
        /// null.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            Type type = method.ReturnType;
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                Type result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result)
                    .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }

            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
