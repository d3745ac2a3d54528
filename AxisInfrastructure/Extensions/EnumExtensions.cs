using System;
using System.Linq;

using Avalonia.Input;

using BuildingBlocks.Enums;

namespace AxisInfrastructure.Extensions;

internal static class EnumExtensions
{
    /// <summary>
    /// The mask is parsed as a decimal integer, and the result is true when any bit is shared. For
    /// example, mask "6" with value 4 gives true. A non-numeric mask throws FormatException, and
    /// the unboxing cast throws for enums whose underlying type is not int.
    /// </summary>
    internal static bool Contains<T>(this T value, string mask) where T : Enum
    => (int.Parse(mask) & (int)(object)value) > 0;

    /// <summary>
    /// Control becomes the name of EKeyModifiers.Ctrl. Other modifiers use their enum name, and
    /// combined flags use the comma list from ToString.
    /// </summary>
    internal static string GetString(this KeyModifiers keyModifier) => keyModifier switch
    {
        KeyModifiers.Control => nameof(EKeyModifiers.Ctrl),
        _ => keyModifier.ToString(),
    };

    /// <summary>
    /// Returns null when the value has no single defined name, such as combined flags or undefined
    /// numbers, or when T is absent. SingleOrDefault throws if T appears more than once.
    /// </summary>
    internal static T? GetAttribute<T>(this Enum value) where T : Attribute
    {
        // Get the type of enum
        Type type = value.GetType();
        // Get the name of current entry
        string? name = Enum.GetName(type, value);
        if (!string.IsNullOrEmpty(name))
        {
            // Use reflection to get the field behind
            System.Reflection.FieldInfo? field = type.GetField(name);
            if (field != null)
            {
                // Try to get T among its custom attributes.
                return field.GetCustomAttributes(false).OfType<T>().SingleOrDefault();
            }
        }

        return null;
    }
}
