/*
 * Lists the optional columns of the items table as separate bits (0x2, 0x4, 0x8) that can be
 * combined. Each maps to the AddColumns serialization key.
 */
using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    public enum EAdditionalItemsTableColumns
    {
        /// <summary>No optional column.</summary>
        None = 0,

        [MapTo(ESerializationKeys.AddColumns)]
        Barcode = 0x2,

        [MapTo(ESerializationKeys.AddColumns)]
        Measure = 0x4,

        [MapTo(ESerializationKeys.AddColumns)]
        VATGroup = 0x8,
    }
}
