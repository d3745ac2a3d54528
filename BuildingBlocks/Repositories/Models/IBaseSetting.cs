using BuildingBlocks.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// One stored setting: its group, key and value as text.
    /// </summary>
    public interface IBaseSetting
    {
        int Id { get; }
        ESettingGroups Group { get; }
        ESettingKeys Key { get; }
        string Value { get; }
    }
}
