using System;

namespace BuildingBlocks.Attributes
{
    /// <summary>
    /// Maps an enum field to the serialization key (or other enum value) it is stored under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MapToAttribute : Attribute
    {
        /// <param name="key">The value the field maps to.</param>
        public MapToAttribute(object key)
        {
            Key = key;
        }

        /// <summary>
        /// The value the field maps to.
        /// </summary>
        public object Key { get; }
    }
}
