namespace BuildingBlocks.Services.Serialization
{
    /// <summary>
    /// One stored view setting (e.g. a column width); its value is kept as text.
    /// </summary>
    public interface ISerializationElement
    {
        /// <summary>
        /// Value as text.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Value converted to <typeparamref name="T"/>.
        /// </summary>
        T ParseTo<T>();

        /// <summary>
        /// Stores a value.
        /// </summary>
        void SetValue<T>(T value);
    }
}
