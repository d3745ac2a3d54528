/*
 * Reads and saves application settings that are keyed by a setting group and key. Reads are
 * untracked, either all settings or one group's settings. SaveSettingAsync updates the matching
 * row or inserts it if none exists.
 */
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
    /// <inheritdoc cref="ISettingsRepository"/>
    public class SettingsRepository : AbstractRepository, ISettingsRepository
    {
        public SettingsRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseSetting>> GetSettingsAsync()
        {
            using var context = CreateContext();
            // No order is set, so the caller should not rely on the list order.
            return (await context.Settings.AsNoTracking().ToListAsync()).Cast<IBaseSetting>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseSetting>> GetSettingsAsync(ESettingGroups group)
        {
            using var context = CreateContext();
            return (await context.Settings.AsNoTracking().Where(s => s.Group == group).ToListAsync()).Cast<IBaseSetting>().ToList();
        }

        /// <inheritdoc/>
        public async Task SaveSettingAsync(ESettingGroups group, ESettingKeys key, string value)
        {
            using var context = CreateContext();
            // The setting is loaded with tracking so that changing its value, or adding the new
            // row, is written by the single save at the end.
            Setting setting = await context.Settings.FirstOrDefaultAsync(s => s.Group == group && s.Key == key);
            if (setting is null)
            {
                context.Settings.Add(new Setting { Group = group, Key = key, Value = value });
            }
            else
            {
                setting.Value = value;
            }
            await context.SaveChangesAsync();
        }
    }
}
