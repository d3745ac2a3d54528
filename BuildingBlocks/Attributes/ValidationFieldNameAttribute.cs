using System;

namespace BuildingBlocks.Attributes
{
    /// <summary>
    /// Names the translation key of the message shown when the field marked by an enum value is invalid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ValidationFieldNameAttribute : Attribute
    {
        /// <param name="key">Translation key of the message.</param>
        public ValidationFieldNameAttribute(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Translation key of the message.
        /// </summary>
        public string Key { get; }
    }
}
