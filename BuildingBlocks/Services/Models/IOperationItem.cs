namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// A line of an operation: an item with its quantity and price.
    /// </summary>
    public interface IOperationItem : ICasting<IOperationItem>
    {
        /// <summary>
        /// The item of the line.
        /// </summary>
        IItem Item { get; }
    }
}
