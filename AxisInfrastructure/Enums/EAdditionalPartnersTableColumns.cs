/*
 * Lists the optional columns of the partners table as eight separate bits from 0x2 to 0x100. Each
 * maps to the AddColumns serialization key.
 */
using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    /// <summary>
    /// There is no member for 0, so a value with no columns selected has no name here.
    /// </summary>
    public enum EAdditionalPartnersTableColumns
    {
        [MapTo(ESerializationKeys.AddColumns)]
        DiscountCard = 0x2,

        [MapTo(ESerializationKeys.AddColumns)]
        Principal = 0x4,

        [MapTo(ESerializationKeys.AddColumns)]
        Phone = 0x8,

        [MapTo(ESerializationKeys.AddColumns)]
        VATNumber = 0x10,

        [MapTo(ESerializationKeys.AddColumns)]
        City = 0x20,

        [MapTo(ESerializationKeys.AddColumns)]
        Address = 0x40,

        [MapTo(ESerializationKeys.AddColumns)]
        TaxNumber = 0x80,

        [MapTo(ESerializationKeys.AddColumns)]
        EMail = 0x100,

    }
}
