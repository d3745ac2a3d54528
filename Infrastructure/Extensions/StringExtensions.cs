/*
 * Parses typed numbers into decimals and accepts a space, comma or dot as either a group or a
 * decimal mark. A first pass rebuilds a plain digit string in the current culture. If that fails,
 * the raw text is parsed with the current culture and then the invariant culture, and zero is
 * returned when every attempt fails.
 */
using System.Globalization;

namespace Infrastructure.Extensions
{
	/// <summary>
	/// String extension methods
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Parses a string to decimal
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static decimal ParseToDecimal(this string value)
		{
			var culture = CultureInfo.CurrentCulture;
			decimal result;
			// determine number format
			var resultSTR = string.Empty;
			var isValid = true;
			for (int i = 0; i < value.Length; i++)
			{
				if (char.IsDigit(value[i]))
				{
					resultSTR += value[i];
				}
				else
				{
					switch (value[i])
					{
						case ' ':
						case ',':
						case '.':
							{
								// A group separator is dropped when exactly three digits follow it
								// and then the end of the text or another separator. Example with
								// ',' as group and '.' as decimal mark: in "1,234.5" the comma is
								// dropped and the dot becomes the decimal mark, giving 1234.5.
								if (value[i].ToString() == culture.NumberFormat.NumberGroupSeparator
									&& (i + 3) < value.Length
									&& decimal.TryParse(value.Substring(i + 1, 3), out decimal number)
									&& ((i + 4) == value.Length || (((i + 4) < value.Length)
																&& (value[i + 4] == ' ' || value[i + 4] == '.' || value[i + 4] == ','))))
								{
									break;
								}
								else
								{
									if (value[i].ToString() != " ")
									{
										if (resultSTR.Contains(culture.NumberFormat.NumberDecimalSeparator))
										{
											isValid = false;
											break;
										}
										else
										{
											resultSTR += culture.NumberFormat.NumberDecimalSeparator;
										}
									}
								}
								break;
							}
						default:
							{
								// Any other character, including a minus sign, marks the text
								// invalid and leaves it to the culture-based parses below.
								isValid = false;
							}
							break;
					}
				}
			}
			if (isValid && decimal.TryParse(resultSTR, out result))
			{
				return result;
			}

			if (decimal.TryParse(value, NumberStyles.Number, culture, out result))
			{
				return result;
			}

			decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
			return result;
		}
	}
}
