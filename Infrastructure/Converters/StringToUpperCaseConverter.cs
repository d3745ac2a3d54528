using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Infrastructure.Converters
{
	/// <summary>
	/// String to upper case converter (one way).
	/// </summary>
	public class StringToUpperCaseConverter : IValueConverter
	{
		/// <summary>
		/// Convert a string to upper case; other values are shown as they are.
		/// </summary>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return value is string text ? text.ToUpper(culture) : value;
		}

		/// <summary>
		/// The upper case text cannot be turned back.
		/// </summary>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
