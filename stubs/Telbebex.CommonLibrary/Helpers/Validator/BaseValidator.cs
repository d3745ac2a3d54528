// Replaces the base validator of the maker's common library: EAN/UPC barcodes, Bulgarian tax numbers
// (EIK/BULSTAT of 9 or 13 digits, EGN of 10 digits), Bulgarian VAT numbers and e-mail addresses,
// each with its real check-digit rule.
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbebex.CommonLibrary.Helpers.Validator
{
    /// <summary>
    /// Checks of codes and numbers.
    /// </summary>
    public static class BaseValidator
    {
        private static readonly Regex eMail = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        /// <summary>
        /// Whether the text is an EAN-8, UPC-A, EAN-13 or GTIN-14 barcode with a right check digit.
        /// Surrounding spaces are removed from <paramref name="value"/>.
        /// </summary>
        public static bool IsBarcode(ref string value)
        {
            value = value?.Trim() ?? string.Empty;
            if (!(value.Length is 8 or 12 or 13 or 14) || !value.All(char.IsAsciiDigit))
                return false;

            // From the rightmost data digit leftwards the weights are 3, 1, 3, 1, ...
            int sum = 0;
            for (int i = value.Length - 2, weight = 3; i >= 0; i--, weight = 4 - weight)
                sum += (value[i] - '0') * weight;

            return (10 - sum % 10) % 10 == value[^1] - '0';
        }

        /// <summary>
        /// Whether the text is a Bulgarian tax number: an EIK/BULSTAT of 9 or 13 digits or an EGN
        /// of 10 digits, with right check digits. Surrounding spaces are removed from <paramref name="value"/>.
        /// </summary>
        public static bool IsTaxNumber(ref string value)
        {
            value = value?.Trim() ?? string.Empty;
            return IsDigits(value) && value.Length switch
            {
                9 => IsEik9(value),
                13 => IsEik9(value) && IsEik13(value),
                10 => IsEgn(value),
                _ => false
            };
        }

        /// <summary>
        /// Whether the text is a Bulgarian VAT number: "BG" followed by a valid EIK of 9 digits or
        /// EGN of 10 digits.
        /// </summary>
        public static bool IsVATNumber(string value)
        {
            value = value?.Trim() ?? string.Empty;
            if (!value.StartsWith("BG", System.StringComparison.OrdinalIgnoreCase))
                return false;

            string number = value.Substring(2);
            return IsDigits(number) && (number.Length == 9 ? IsEik9(number) : number.Length == 10 && IsEgn(number));
        }

        /// <summary>
        /// Whether the text is an e-mail address (name@domain.tld, no spaces).
        /// </summary>
        public static bool IsEMail(string value) => !string.IsNullOrEmpty(value) && eMail.IsMatch(value.Trim());

        private static bool IsDigits(string value) => value.Length > 0 && value.All(char.IsAsciiDigit);

        /// <summary>
        /// Ninth digit of an EIK: weights 1..8, and 3..10 when the first remainder is 10.
        /// </summary>
        private static bool IsEik9(string value) => CheckDigit(value, 0, new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { 3, 4, 5, 6, 7, 8, 9, 10 }) == value[8] - '0';

        /// <summary>
        /// Thirteenth digit of a 13-digit EIK: weights 2,7,3,5 on digits 9..12, and 4,9,5,7 when
        /// the first remainder is 10.
        /// </summary>
        private static bool IsEik13(string value) => CheckDigit(value, 8, new[] { 2, 7, 3, 5 }, new[] { 4, 9, 5, 7 }) == value[12] - '0';

        /// <summary>
        /// Tenth digit of an EGN: weights 2,4,8,5,10,9,7,3,6, remainder 10 counts as 0.
        /// </summary>
        private static bool IsEgn(string value)
        {
            int[] weights = { 2, 4, 8, 5, 10, 9, 7, 3, 6 };
            int sum = weights.Select((w, i) => w * (value[i] - '0')).Sum();
            return sum % 11 % 10 == value[9] - '0';
        }

        private static int CheckDigit(string value, int start, int[] weights, int[] secondWeights)
        {
            int remainder = weights.Select((w, i) => w * (value[start + i] - '0')).Sum() % 11;
            if (remainder == 10)
                remainder = secondWeights.Select((w, i) => w * (value[start + i] - '0')).Sum() % 11 % 10;
            return remainder;
        }
    }
}
