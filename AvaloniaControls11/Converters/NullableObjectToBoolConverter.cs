using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace AvaloniaControls11.Converters
{
    /// <summary>
    /// Provides converting <see cref="object"/> nullable value to <see cref="bool"/> value.
    /// </summary>
    public class NullableObjectToBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // True for every non-null value, including false and 0.
            return value is not null;
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // One-way only; a binding that writes back will throw.
            throw new NotSupportedException();
        }
    }
}
