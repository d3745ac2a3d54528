using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <summary>
    /// Base of the repositories: each call works on its own short-lived context.
    /// </summary>
    public abstract class AbstractRepository
    {
        private readonly DbContextOptions<DbContext> options;

        protected AbstractRepository(DbContextOptions<DbContext> options)
        {
            this.options = options;
        }

        /// <summary>
        /// A new context on the repository's database; the caller disposes it.
        /// </summary>
        protected DatabaseContext CreateContext() => new DatabaseContext(options);
    }
}
