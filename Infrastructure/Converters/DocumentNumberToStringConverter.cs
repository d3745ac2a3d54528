using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Infrastructure.Converters
{
	/// <summary>
	/// Shows an operation or document number with the ten digits that the documents use
	/// (123 → "0000000123"); any other value is shown with its own text.
	/// </summary>
	public class DocumentNumberToStringConverter : IValueConverter
	{
		/// <summary>
		/// Convert a number to its ten-digit text.
		/// </summary>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return value switch
			{
				long number => number.ToString("D10", CultureInfo.InvariantCulture),
				int number => number.ToString("D10", CultureInfo.InvariantCulture),
				_ => value?.ToString()
			};
		}

		/// <summary>
		/// Convert the text back to a number (zero when it is not one).
		/// </summary>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return long.TryParse(value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long number) ? number : 0L;
		}
	}
}
