using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;
using BuildingBlocks.Services.Settings;
using Infrastructure.Extensions;
using Splat;

namespace Infrastructure.Converters
{
	/// <summary>
	/// DateTime to string converter
	/// </summary>
	public class DateToStringConverter : IValueConverter
	{
		/// <summary>
		/// For inner usage
		/// </summary>
		private ISettingsService? visualSettings;
		/// <summary>
		/// The settings service is resolved on first use and then cached per converter instance; it
		/// throws if it is not registered.
		/// </summary>
		private ISettingsService VisualSettings => visualSettings ??=
												Locator.Current.GetRequiredService<ISettingsService>();

		/// <summary>
		/// Convert value to date time
		/// </summary>
		/// <exception cref="Exception"></exception>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value is null)
			{
				// Binding a null value throws instead of showing blank text.
				throw new Exception("Value is not initialized!");
			}

			if (value is DateTime dateTime)
			{
				return dateTime.ToString(VisualSettings.DateFormat);
			}
			// Non-date values pass through unchanged.
			return value;
		}

		/// <summary>
		/// Convert date time to value
		/// </summary>
		/// <exception cref="Exception"></exception>
		/// <exception cref="InvalidCastException"></exception>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value is null)
			{
				throw new Exception("Value is not initialized!");
			}

			if (value is DateTime dateTime)
			{
				return dateTime;
			}
			// Only DateTime values can flow back; edited text is not parsed and throws.
			throw new InvalidCastException();
		}
	}
}
