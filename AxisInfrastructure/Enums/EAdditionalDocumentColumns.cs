/*
 * Lists the optional columns of the documents table, each on its own bit (0x1 unused) so several
 * can be OR'ed together. Every column maps to the AddColumns serialization key.
 */
using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    public enum EAdditionalDocumentColumns
    {
        /// <summary>No optional column.</summary>
        None = 0,

        [MapTo(ESerializationKeys.AddColumns)]
        City = 0x2,

        [MapTo(ESerializationKeys.AddColumns)]
        Address = 0x4,

        [MapTo(ESerializationKeys.AddColumns)]
        Phone = 0x8,
    }
}
