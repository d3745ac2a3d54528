/*
 * Supplies the doubles the infrastructure tests share: a reflection-based fake for any interface,
 * plus a translator and a settings service built from it. It also provides a text-backed setting
 * element and a throwaway SQLite database. Fakes are set up by member name, so properties are
 * stubbed through their get_ and set_ accessor names, as Doubles.Settings does. TempDatabase gives
 * each test its own file and the options its repositories are built with, and disposing it deletes
 * the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using BuildingBlocks.Services.Settings;
using DataBase;
using Microsoft.EntityFrameworkCore;

namespace Infrastructure.Tests
{
    /// <summary>
    /// A stand-in for an interface: the members set up answer with their handler (which gets the
    /// method and the arguments), the others with the default of their return type.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Keyed by method name only, so overloads sharing a name also share a handler.
        /// </summary>
        private readonly Dictionary<string, Func<MethodInfo, object[], object>> handlers = new();

        public static T Create(params (string member, Func<MethodInfo, object[], object> handler)[] setups)
        {
            T proxy = DispatchProxy.Create<T, Fake<T>>();
            // DispatchProxy.Create returns a Fake<T> object that implements T, so the cast through
            // object reaches the handler table. A later setup with the same name replaces an
            // earlier one.
            var fake = (Fake<T>)(object)proxy;
            foreach (var (member, handler) in setups)
                fake.handlers[member] = handler;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (handlers.TryGetValue(method.Name, out var handler))
                return handler(method, args);
            // Unhandled members answer with a default: null for void and for reference types, a
            // completed Task, or a finished Task<T> holding the default of T. For example,
            // Task<int> gives a completed task with 0.
            Type type = method.ReturnType;
            if (type == typeof(void))
                return null;
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                Type result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                                   .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>Test doubles of the services the rules take.</summary>
    public static class Doubles
    {
        /// <summary>A translator that answers with the key itself.</summary>
        public static BuildingBlocks.Services.Translation.ITranslationService Translator() =>
            Fake<BuildingBlocks.Services.Translation.ITranslationService>.Create(
                ("LocalizeInterface", (_, a) => a[0]), ("LocalizeDocument", (_, a) => a[0]));

        /// <summary>Settings with the given application settings.</summary>
        public static ISettingsService Settings(Dictionary<BuildingBlocks.Enums.ESettingKeys, ISettingsElement> appSettings = null, ulong usn = 0)
        {
            // All the closures share this local, so a value passed to set_UniqueSaleNumber is what
            // the next get_UniqueSaleNumber returns.
            ulong counter = usn;
            // Without appSettings, each read returns a new empty dictionary, so anything written
            // into it is gone at the next read.
            return Fake<ISettingsService>.Create(
                ("get_AppSettings", (_, _) => appSettings ?? new Dictionary<BuildingBlocks.Enums.ESettingKeys, ISettingsElement>()),
                ("get_UniqueSaleNumber", (_, _) => counter),
                ("set_UniqueSaleNumber", (_, a) => counter = (ulong)a[0]),
                ("get_DateFormat", (_, _) => "dd.MM.yyyy"),
                ("get_PriceFormat", (_, _) => "0.00"),
                ("get_AcctFormat", (_, _) => "0000000000"),
                ("get_Country", (_, _) => Telbebex.CommonLibrary.Enums.ECountries.Bulgaria));
        }
    }

    /// <summary>A stored setting holding text.</summary>
    public class SettingValue : ISettingsElement
    {
        public SettingValue(string value) => Value = value;

        public string Value { get; set; }

        /// <summary>
        /// Conversion goes through Convert.ChangeType, so the text "4001" read as int gives 4001,
        /// and text that does not fit the target type throws.
        /// </summary>
        public T ParseTo<T>() => (T)Convert.ChangeType(Value, typeof(T));

        /// <summary>
        /// Stores the ToString form of the value, or null for a null value.
        /// </summary>
        public void SetValue<T>(object value) => Value = value?.ToString();

        public override string ToString() => Value;
    }

    /// <summary>A new SQLite database file with the program's schema and seed rows.</summary>
    public sealed class TempDatabase : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), $"infra-tests-{Guid.NewGuid():N}.db");

        public TempDatabase()
        {
            // Pooling=False releases the file when each connection closes, so Dispose can delete
            // it. The Guid in the name keeps tests from sharing a database.
            Options = new DbContextOptionsBuilder<DbContext>().UseSqlite($"Data Source={path};Pooling=False").Options;
            using var context = new DatabaseContext(Options);
            // EnsureCreated builds the schema straight from the context's model, without running
            // migrations.
            context.Database.EnsureCreated();
        }

        public DbContextOptions<DbContext> Options { get; }

        public void Dispose() => File.Delete(path);
    }
}
