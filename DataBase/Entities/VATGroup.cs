/*
 * A VAT rate row with a name, a short code and a percentage Value. SeedData uses the
 * three-argument constructor, and the empty one allows object initializers.
 */
using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// A VAT group row.
    /// </summary>
    public class VATGroup : IBaseVATGroup
    {
        public VATGroup()
        {
        }

        public VATGroup(string name, string code, decimal value)
        {
            Name = name;
            Code = code;
            Value = value;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public decimal Value { get; set; }
    }
}
