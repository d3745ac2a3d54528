using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace DataBase
{
    /// <summary>
    /// Builds the context for the EF tools (<c>dotnet ef migrations add</c>); the program itself builds
    /// it from the configuration's database options.
    /// </summary>
    public class DesignTimeDatabaseContextFactory : IDesignTimeDbContextFactory<DatabaseContext>
    {
        public DatabaseContext CreateDbContext(string[] args)
        {
            return new DatabaseContext(new DbContextOptionsBuilder<DbContext>().UseSqlite("Data Source=design.db").Options);
        }
    }
}
