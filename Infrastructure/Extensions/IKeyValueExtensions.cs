using System;
using BuildingBlocks.Services.Models;
using Common.Enums;
using PrinterService.Enums;

namespace Infrastructure.Extensions
{
	/// <summary>
	/// IKeyValueExtensions extension methods
	/// </summary>
	public static class IKeyValueExtensions
	{
		/// <summary>
		/// If protocol is serial returns true
		/// </summary>
		/// <param name="protocol"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public static bool IsSerialProtocol(this IKeyValue protocol)
		{
			// A null key-value or a null Value counts as not serial; any Value that is not a
			// SupportedCommunicationEnum throws.
			return protocol?.Value switch
			{
				null => false,
				SupportedCommunicationEnum => ((SupportedCommunicationEnum)protocol.Value) == SupportedCommunicationEnum.Serial,
				_ => throw new InvalidCastException()
			};
		}

		/// <summary>
		/// Get printer type
		/// </summary>
		/// <param name="printer"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public static string GetPrinterType(this IKeyValue printer)
		{
			// The DEFAULT printer is identified by its key, all others by their enum name; a null
			// input gives an empty string.
			return printer?.Value switch
			{
				null => string.Empty,
				SupportedPrintersEnum => ((SupportedPrintersEnum)printer.Value) == SupportedPrintersEnum.DEFAULT
							? printer.Key
							: ((SupportedPrintersEnum)printer.Value).ToString(),
				_ => throw new InvalidCastException()
			};
		}

		/// <summary>
		/// Returns model name of device
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		public static string GetModelName(this IKeyValue device)
		{
			return device?.Key == null ? string.Empty : device.Key;
		}

		/// <summary>
		/// Returns is printer system
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		public static bool IsSystemPrinter(this IKeyValue device)
		{
			// Compares by text, so any Value whose ToString equals the System manufacturer name
			// counts, whatever its type.
			return device?.Value == null || string.IsNullOrEmpty(device.Value.ToString()) 
				? false
				: device.Value.ToString().Equals(SupportedPrinterManufacturers.System.ToString());
		}
	}
}
