using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// A serialized value row; a group holds each key once.
    /// </summary>
    public class Serialization : IBaseSerialization
    {
        public int Id { get; set; }
        public string Group { get; set; }
        public string Key { get; set; }
        public string? Value { get; set; }
    }
}
