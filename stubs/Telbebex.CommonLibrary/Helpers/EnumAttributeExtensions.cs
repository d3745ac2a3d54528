// Stands in for the enum-attribute helper of the maker's common library.
using System;
using System.Linq;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// Reads attributes placed on enum values.
    /// </summary>
    public static class EnumAttributeExtensions
    {
        /// <summary>
        /// Gets the attribute of type <typeparamref name="T"/> on the field of the enum value, or null
        /// when the value has no single name or no such attribute.
        /// </summary>
        public static T? GetAttribute<T>(this Enum value) where T : Attribute
        {
            Type type = value.GetType();
            string? name = Enum.GetName(type, value);
            return name is null ? null : type.GetField(name)?.GetCustomAttributes(false).OfType<T>().FirstOrDefault();
        }
    }
}
