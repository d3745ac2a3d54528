using System.Threading.Tasks;

namespace BuildingBlocks.Services.Settings
{
    /// <summary>
    /// A section of the device settings screen.
    /// </summary>
    public interface ISettingsSection
    {
        /// <summary>
        /// Checks the section.
        /// </summary>
        Task<SettingsSectionDescription> ValidateAsync();

        /// <summary>
        /// Saves the section.
        /// </summary>
        Task<SettingsSectionDescription> SaveAsync();
    }
}
