namespace BuildingBlocks.Services.Serialization
{
    /// <summary>
    /// View settings (column widths, filters) stored per group.
    /// </summary>
    /// <typeparam name="TGroup">Groups.</typeparam>
    /// <typeparam name="TKey">Keys.</typeparam>
    public interface ISerializationService<TGroup, TKey>
    {
        /// <summary>
        /// Element of a key of the current group.
        /// </summary>
        ISerializationElement this[TKey key] { get; }

        /// <summary>
        /// Loads the elements of a group.
        /// </summary>
        void InitSerializationData(TGroup group);

        /// <summary>
        /// Stores the elements.
        /// </summary>
        void Update();
    }
}
