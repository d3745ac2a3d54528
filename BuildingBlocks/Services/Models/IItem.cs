namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// An item as the search and creation commands hand it on.
    /// </summary>
    public interface IItem
    {
        /// <summary>
        /// Identifier.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Barcode.
        /// </summary>
        string Barcode { get; }
    }
}
