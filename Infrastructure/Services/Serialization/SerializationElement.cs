using System;
using System.Globalization;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Serialization;

namespace Infrastructure.Services.Serialization
{
    /// <summary>
    /// One view setting of a screen (a column width, a filter, a sort column), kept as text under its
    /// group and key. The stored value is read when the element is built; <see cref="Save"/> stores it.
    /// </summary>
    /// <typeparam name="TGroup">Groups (screens).</typeparam>
    /// <typeparam name="TKey">Keys.</typeparam>
    public class SerializationElement<TGroup, TKey> : ISerializationElement
    {
        private readonly ISerializationRepository storage;
        private readonly TGroup group;
        private readonly TKey key;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationElement{TGroup, TKey}"/> class
        /// with the stored value, or <paramref name="value"/> when none is stored.
        /// </summary>
        /// <param name="storage">Storage of the values.</param>
        /// <param name="key">Key of the value.</param>
        /// <param name="group">Group (screen) of the value.</param>
        /// <param name="value">Value used while none is stored.</param>
        public SerializationElement(ISerializationRepository storage, TKey key, TGroup group, string value)
        {
            this.storage = storage;
            this.key = key;
            this.group = group;

            string stored = storage is null ? null : Task.Run(() => storage.GetValueAsync(group.ToString(), key.ToString())).GetAwaiter().GetResult();
            Value = stored ?? value;
        }

        /// <inheritdoc/>
        public string Value { get; set; }

        /// <summary>
        /// The value as <typeparamref name="T"/>; numbers are read in the invariant culture and then
        /// in the current one, dates in the current culture and then the invariant one. An empty or
        /// unreadable value gives the default of <typeparamref name="T"/> (an empty string for text).
        /// </summary>
        public T ParseTo<T>()
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            string value = Value?.Trim() ?? string.Empty;

            if (type == typeof(string))
            {
                return (T)(object)(Value ?? string.Empty);
            }

            if (value.Length == 0)
            {
                return default;
            }

            if (type == typeof(DateTime))
            {
                return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date)
                       || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date)
                    ? (T)(object)date : default;
            }

            if (type.IsEnum)
            {
                return Enum.TryParse(type, value, true, out object result) ? (T)result : default;
            }

            foreach (CultureInfo culture in new[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture })
            {
                try
                {
                    return type == typeof(bool) ? (T)(object)bool.Parse(value) : (T)Convert.ChangeType(value, type, culture);
                }
                catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
                {
                }
            }

            return default;
        }

        /// <summary>
        /// Keeps the value as text (numbers in the invariant culture) until it is saved.
        /// </summary>
        public void SetValue<T>(T value)
        {
            Value = value is IFormattable formattable and not DateTime and not Enum
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Stores the value under its group and key.
        /// </summary>
        public Task Save() => storage.SaveValueAsync(group.ToString(), key.ToString(), Value ?? string.Empty);
    }
}
