namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// One serialized value of a screen (column widths, filters, sort...): a group (the screen), a
    /// key and the value as text.
    /// </summary>
    public interface IBaseSerialization
    {
        int Id { get; }
        string Group { get; }
        string Key { get; }
        string Value { get; }
    }
}
