namespace BuildingBlocks.Services.Settings
{
    /// <summary>
    /// One stored setting; its value is kept as text.
    /// </summary>
    public interface ISettingsElement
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
        /// Stores a value of type <typeparamref name="T"/> (null clears it).
        /// </summary>
        void SetValue<T>(object? value);
    }
}
