using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Stored settings.
    /// </summary>
    public interface ISettingsRepository
    {
        /// <summary>
        /// All stored settings.
        /// </summary>
        Task<IList<IBaseSetting>> GetSettingsAsync();

        /// <summary>
        /// The stored settings of one group.
        /// </summary>
        Task<IList<IBaseSetting>> GetSettingsAsync(ESettingGroups group);

        /// <summary>
        /// Stores the value of a setting, adding the setting when it is not stored yet.
        /// </summary>
        Task SaveSettingAsync(ESettingGroups group, ESettingKeys key, string value);
    }
}
