namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// A key with a value (list entries of the settings screens).
    /// </summary>
    public interface IKeyValue
    {
        /// <summary>
        /// Key (often a translation key).
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Value.
        /// </summary>
        object Value { get; set; }
    }
}
