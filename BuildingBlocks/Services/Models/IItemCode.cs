namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// One code (with its measure) of an item being edited.
    /// </summary>
    public interface IItemCode
    {
        /// <summary>
        /// A copy of the code.
        /// </summary>
        IItemCode Clone();
    }
}
