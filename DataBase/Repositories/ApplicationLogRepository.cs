/*
 * Writes one application log entry per call. A fresh context is opened, and a row stamped with the
 * local current time, the event and the message is added and saved. The row's Id is then returned.
 */
using System;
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
            // Id is read after SaveChangesAsync, so it holds the key value the save produced.
            return entity.Id;
        }
    }
}
