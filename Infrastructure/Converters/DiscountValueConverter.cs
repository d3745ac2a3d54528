using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Styling;

namespace Infrastructure.Converters
{
	/// <summary>
	/// Discount value converter
	/// </summary>
	public class DiscountValueConverter : IValueConverter
	{
		/// <summary>
		/// Convert double value to string with specific format
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// <exception cref="Exception"></exception>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value is null)
			{
				throw new Exception("Value is not initialized!");
			}

			// Uses the current culture; text that does not parse is shown unchanged, without a
			// percent sign.
			if (double.TryParse(value.ToString(), out double discountValue))
			{
				// Rounds to whole percent, e.g. 7.5 shows as "8%".
				return discountValue.ToString("F0") + "%";
			}
			return value.ToString();
		}

		/// <summary>
		/// Convert string value to double
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// <exception cref="Exception"></exception>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value is null)
			{
				throw new Exception("Value is not initialized!");
			}
			// Returns text, not a double: only leading and trailing percent signs are removed and
			// conversion is left to the binding.
			return value.ToString()?.Trim('%');
		}
	}
}
