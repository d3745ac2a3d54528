using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IApplicationLogRepository"/>
    public class ApplicationLogRepository : AbstractRepository, IApplicationLogRepository
    {
        public ApplicationLogRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<int> AddLogAsync(EApplicationLogEvents logEvent, string message)
        {
            using var context = CreateContext();
            var entity = new ApplicationLog { Date = DateTime.Now, Event = logEvent, Message = message };
            context.ApplicationLogs.Add(entity);
            await context.SaveChangesAsync();
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseApplicationLog>> GetLogsAsync(DateTime from, DateTime to)
        {
            using var context = CreateContext();
            return (await context.ApplicationLogs.AsNoTracking().Where(l => l.Date >= from && l.Date <= to)
                .OrderBy(l => l.Date).ThenBy(l => l.Id).ToListAsync()).Cast<IBaseApplicationLog>().ToList();
        }
    }
}
