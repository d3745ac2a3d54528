using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Infrastructure.Converters
{
	/// <summary>
	/// Unsigned long to string converter.
	/// </summary>
	public class UlongToStringConverter : IValueConverter
	{
		/// <summary>
		/// Convert ulong to string.
		/// </summary>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return value is ulong number ? number.ToString(culture) : string.Empty;
		}

		/// <summary>
		/// Convert string to ulong. If value is empty or not a number returns Zero.
		/// </summary>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return ulong.TryParse(value as string, NumberStyles.None, culture, out ulong number) ? number : 0UL;
		}
	}
}
