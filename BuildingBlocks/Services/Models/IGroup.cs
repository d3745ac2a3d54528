namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// A nomenclature group shown in a group tree.
    /// </summary>
    public interface IGroup
    {
    }
}
