using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// A group of items row.
    /// </summary>
    public class ItemsGroup : IBaseGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string? Path { get; set; }
        public double Discount { get; set; }
    }
}
