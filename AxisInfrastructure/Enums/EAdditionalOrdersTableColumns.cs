/*
 * Lists the optional columns of the orders table as separate bits from 0x2 to 0x10, so a
 * combination can be stored as one value under the AddColumns key.
 */
using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    public enum EAdditionalOrdersTableColumns
    {
        /// <summary>No optional column.</summary>
        None = 0,

        [MapTo(ESerializationKeys.AddColumns)]
        Code = 0x2,

        [MapTo(ESerializationKeys.AddColumns)]
        Barcode = 0x4,

        [MapTo(ESerializationKeys.AddColumns)]
        StoreQty = 0x8,

        [MapTo(ESerializationKeys.AddColumns)]
        Note = 0x10,
    }
}
