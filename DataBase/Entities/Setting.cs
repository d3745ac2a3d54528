using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// A setting row; a group holds each key once.
    /// </summary>
    public class Setting : IBaseSetting
    {
        public int Id { get; set; }
        public ESettingGroups Group { get; set; }
        public ESettingKeys Key { get; set; }
        public string? Value { get; set; }
    }
}
