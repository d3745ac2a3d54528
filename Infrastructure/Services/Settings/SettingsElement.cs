using System;
using System.Globalization;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;

namespace Infrastructure.Services.Settings
{
    /// <summary>
    /// One setting of a group; its value is kept as text (numbers and dates in the invariant culture).
    /// </summary>
    public class SettingsElement : ISettingsElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsElement"/> class.
        /// </summary>
        /// <param name="group">Group the setting is saved with.</param>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value used until a stored one is read.</param>
        public SettingsElement(ESettingGroups group, ESettingKeys key, string value = "")
        {
            Group = group;
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Group the setting is saved with.
        /// </summary>
        public ESettingGroups Group { get; }

        /// <summary>
        /// Key of the setting.
        /// </summary>
        public ESettingKeys Key { get; }

        /// <inheritdoc/>
        public string Value { get; set; }

        /// <summary>The stored text (DocumentService formats settings elements directly).</summary>
        public override string ToString() => Value ?? string.Empty;

        /// <summary>
        /// The value as <typeparamref name="T"/>: text, a number, a flag, a date or an enum (by name
        /// or number); an empty or unreadable value gives the default of <typeparamref name="T"/>
        /// (an empty string for text).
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

            try
            {
                if (type.IsEnum)
                {
                    return Enum.TryParse(type, value, true, out object result) ? (T)result : default;
                }

                if (type == typeof(bool))
                {
                    return (T)(object)(value == "1" || bool.Parse(value));
                }

                if (type == typeof(DateTime))
                {
                    return (T)(object)DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }

                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
            {
                return default;
            }
        }

        /// <summary>
        /// Stores the value as text: a key-value entry by its value, numbers and dates in the
        /// invariant culture (dates round-trip); null clears the setting.
        /// </summary>
        public void SetValue<T>(object value)
        {
            Value = value switch
            {
                null => string.Empty,
                IKeyValue keyValue => keyValue.Value?.ToString() ?? string.Empty,
                DateTime date => date.ToString("o", CultureInfo.InvariantCulture),
                IFormattable formattable when value is not Enum => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()
            };
        }
    }
}
