using System;

namespace BuildingBlocks.Attributes
{
    /// <summary>
    /// Names the translation key that labels an enum field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : Attribute
    {
        /// <param name="key">Translation key.</param>
        public LocalizationKeyAttribute(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Translation key.
        /// </summary>
        public string Key { get; }
    }
}
