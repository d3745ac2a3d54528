using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// An additional code of an item row.
    /// </summary>
    public class ItemCode : IBaseItemCode
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public string Code { get; set; }
        public string? Measure { get; set; }
        public double Multiplier { get; set; }
    }
}
