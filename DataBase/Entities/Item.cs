/*
 * An item row. EF fills Group, VATGroup and Codes through the foreign keys set in the context, and
 * the explicit IBaseItem members expose them as the shared interfaces.
 */
using System.Collections.Generic;
using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// An item row with its group, VAT group and additional codes.
    /// </summary>
    public class Item : IBaseItem
    {
        public int Id { get; set; }
        public string? Code { get; set; }
        public string? Barcode { get; set; }
        public string Name { get; set; }
        public string? Measure { get; set; }
        public ENomenclatureStatuses Status { get; set; }

        public int? GroupId { get; set; }
        public ItemsGroup Group { get; set; }

        public int? VATGroupId { get; set; }
        public VATGroup VATGroup { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so codes can be added to a new item before it
        /// is saved.
        /// </summary>
        public List<ItemCode> Codes { get; set; } = new();

        IEnumerable<IBaseItemCode> IBaseItem.Codes => Codes;
        IBaseGroup IBaseItem.Group => Group;
        IBaseVATGroup IBaseItem.VATGroup => VATGroup;
    }
}
