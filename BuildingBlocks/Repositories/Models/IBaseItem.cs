using System.Collections.Generic;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A stored item (product or service). The item with Id 1 is the base item that can not be deleted.
    /// </summary>
    public interface IBaseItem
    {
        int Id { get; }
        string Code { get; }
        string Barcode { get; }
        string Name { get; }

        /// <summary>
        /// Main measure; <see cref="Codes"/> hold the other measures.
        /// </summary>
        string Measure { get; }

        IEnumerable<IBaseItemCode> Codes { get; }
        IBaseGroup Group { get; }
        IBaseVATGroup VATGroup { get; }
    }
}
