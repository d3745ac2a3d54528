/*
 * Keeps string values under a group and key pair. GetValueAsync returns the stored value, or null
 * when the pair is absent. SaveValueAsync inserts the pair on first save and overwrites its value
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="ISerializationRepository"/>
    public class SerializationRepository : AbstractRepository, ISerializationRepository
    {
        public SerializationRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<string> GetValueAsync(string group, string key)
        {
            using var context = CreateContext();
            // No order is set, so if several rows share the pair, which value is returned is not
            // fixed.
            return await context.Serializations.Where(s => s.Group == group && s.Key == key).Select(s => s.Value).FirstOrDefaultAsync();
        }

        /// <inheritdoc/>
        public async Task SaveValueAsync(string group, string key, string value)
        {
            using var context = CreateContext();
            // The row is loaded with tracking, so either the new row or the changed value is
            // written by the one save below.
            Serialization row = await context.Serializations.FirstOrDefaultAsync(s => s.Group == group && s.Key == key);
            if (row is null)
            {
                context.Serializations.Add(new Serialization { Group = group, Key = key, Value = value });
            }
            else
            {
                row.Value = value;
            }
            await context.SaveChangesAsync();
        }
    }
}
