/*
 * Opens an in-memory SQLite connection, migrates it and keeps it open until Dispose. Each fixture
 * therefore gives one test a fresh migrated database, and every DatabaseContext built on Options
 * shares it.
 */
using System;
using DataBase;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Tests
{
    /// <summary>
    /// A migrated SQLite database in memory, alive while the connection is open.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        private readonly SqliteConnection connection;

        public DatabaseFixture()
        {
            connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            Options = new DbContextOptionsBuilder<DbContext>().UseSqlite(connection).Options;
            using var context = new DatabaseContext(Options);
            context.Database.Migrate();
        }

        public DbContextOptions<DbContext> Options { get; }

        public void Dispose() => connection.Dispose();
    }
}
