using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Infrastructure.Converters
{
	/// <summary>
	/// Double to string converter: the value is shown as a decimal with the format that the
	/// <see cref="Enums.EDigitalFormats"/> parameter names (see <see cref="DecimalToStringConverter"/>).
	/// </summary>
	public class DoubleToStringConverter : IValueConverter
	{
		/// <summary>
		/// The decimal converter that formats the value.
		/// </summary>
		private readonly DecimalToStringConverter decimalConverter = new DecimalToStringConverter();

		/// <summary>
		/// Convert double to string.
		/// </summary>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return decimalConverter.Convert(value is double number ? (decimal)number : value, targetType, parameter, culture);
		}

		/// <summary>
		/// Convert string to double. If value is empty returns Zero.
		/// </summary>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return System.Convert.ToDouble(decimalConverter.ConvertBack(value, targetType, parameter, culture));
		}
	}
}
