/*
 * Formats decimal-like values for display with a format chosen by the binding parameter, and
 * parses edited text back into a decimal. Convert reads the parameter as an EDigitalFormats name,
 * re-parses the value from its string form and picks a format. Quantity and price formats come
 * from the settings service, which is resolved on first use and then cached. ConvertBack returns
 * zero for empty or unparsable text and otherwise hands the text to ParseToDecimal.
 */
using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;
using BuildingBlocks.Services.Settings;
using Infrastructure.Enums;
using Infrastructure.Extensions;
using Splat;

namespace Infrastructure.Converters
{
	/// <summary>
	/// Decimal to string converter
	/// </summary>
	public class DecimalToStringConverter : IValueConverter
	{
		/// <summary>
		/// For inner usage
		/// </summary>
		private ISettingsService? visualSettings;
		private ISettingsService VisualSettings => visualSettings ??=
												Locator.Current.GetRequiredService<ISettingsService>();

		/// <summary>
		/// Convert decimal to string
		/// </summary>
		/// <exception cref="Exception"></exception>
		/// <exception cref="ArgumentException"></exception>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value is null)
			{
				throw new Exception("Value is not initialized!");
			}

			// With no parameter, or one that is not an EDigitalFormats name, the value passes
			// through as its string form.
			if (parameter != null && Enum.TryParse(parameter.ToString(), out EDigitalFormats format))
			{
				// The value is parsed from its ToString output in the current culture, so a
				// non-numeric value with a valid parameter throws instead of passing through.
				if (decimal.TryParse(value.ToString(), out decimal got_value))
				{
					switch (format)
					{
						case EDigitalFormats.Qty:
							return got_value.ToString(VisualSettings.QtyFormat);
						case EDigitalFormats.Price:
							return got_value.ToString(VisualSettings.PriceFormat);

						case EDigitalFormats.Discount:
							return got_value.ToString("N2");

						// Example: 12.6 gives "13%", because F0 rounds to a whole number.
						case EDigitalFormats.F0_Percent:
							return got_value.ToString("F0") + "%";

						default:
							return got_value.ToString();
					}
				}
				else
				{
					throw new ArgumentException("Invalid 'parameter' value!");
				}
			}
			return value.ToString();
		}

		/// <summary>
		/// Convert string to decimal. If value is empty returns Zero.
		/// </summary>
		/// <exception cref="Exception"></exception>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value is null)
			{
				throw new Exception("Value is not initialized!");
			}

			if (string.IsNullOrEmpty(value.ToString()))
			{
				return decimal.Zero;
			}

			try
			{
				return value?.ToString()?.ParseToDecimal();
			}
			catch
			{
			}
			return decimal.Zero;
		}
	}
}
