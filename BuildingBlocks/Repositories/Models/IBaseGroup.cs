namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A group of items or of partners. Groups form a tree: <see cref="Path"/> holds the ids of the
    /// ancestors. The group with Id 1 is the base group that can not be deleted.
    /// </summary>
    public interface IBaseGroup
    {
        int Id { get; }
        string Name { get; }
        string Path { get; }

        /// <summary>
        /// Discount in percent given to the members of the group.
        /// </summary>
        double Discount { get; set; }
    }
}
