using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Text.RegularExpressions;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Validation;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers.Validator;

namespace Infrastructure.Services.Validation
{
    /// <summary>
    /// Checks of barcodes, identifiers and addresses entered by the user. Tax and VAT numbers follow
    /// the rules of the country set in the settings.
    /// </summary>
    public class ValidationService : IValidationService
    {
        #region Variables

        /// <summary>
        /// Bank identifier code: bank (4 letters), country (2 letters), location (2), optional branch (3).
        /// </summary>
        private static readonly Regex bic = new Regex(@"^[A-Z]{4}[A-Z]{2}[A-Z0-9]{2}([A-Z0-9]{3})?$", RegexOptions.Compiled);

        /// <summary>
        /// A VAT number of another country: its two-letter prefix and 2 to 13 letters or digits.
        /// </summary>
        private static readonly Regex foreignVATNumber = new Regex(@"^[A-Z]{2}[A-Z0-9]{2,13}$", RegexOptions.Compiled);

        /// <summary>
        /// Fiscal device serial number: two letters and six digits (e.g. DT123456).
        /// </summary>
        private static readonly Regex fiscalDeviceSerialNumber = new Regex(@"^[A-Z]{2}\d{6}$", RegexOptions.Compiled);

        /// <summary>
        /// Fiscal memory number: eight digits.
        /// </summary>
        private static readonly Regex fiscalMemoryNumber = new Regex(@"^\d{8}$", RegexOptions.Compiled);

        /// <summary>
        /// Fiscal receipt number: one to seven digits.
        /// </summary>
        private static readonly Regex fiscalReceipt = new Regex(@"^\d{1,7}$", RegexOptions.Compiled);

        private readonly ISettingsService settingsService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService"/> class.
        /// </summary>
        /// <param name="settingsService">Settings (the country the tax numbers belong to).</param>
        public ValidationService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        #endregion

        #region Public methods

        /// <inheritdoc/>
        public bool IsBarcode(string barcode) => BaseValidator.IsBarcode(ref barcode);

        /// <summary>
        /// Finds the longest stored non-standard barcode the scan starts with. The scan is then split
        /// into that code and the value after it. An in-store EAN-13 label (first digit 2 and a right
        /// check digit) is a scale barcode: its value is the digits between the code and the check
        /// digit. A scan that matches no pattern is a standard barcode or unknown.
        /// </summary>
        public EBarcodeTypes CheckBarcode(string scan, IEnumerable<string> patterns, out string itemCode, out string barcodeValue)
        {
            itemCode = string.Empty;
            barcodeValue = string.Empty;
            scan = scan?.Trim() ?? string.Empty;

            string pattern = (patterns ?? Enumerable.Empty<string>())
                .Where(p => !string.IsNullOrEmpty(p) && p.Length < scan.Length && scan.StartsWith(p, StringComparison.Ordinal))
                .OrderByDescending(p => p.Length)
                .FirstOrDefault();

            if (pattern is not null)
            {
                itemCode = pattern;
                string ean = scan;
                if (scan.Length == 13 && scan[0] == '2' && BaseValidator.IsBarcode(ref ean))
                {
                    barcodeValue = scan.Substring(pattern.Length, scan.Length - pattern.Length - 1);
                    return EBarcodeTypes.Scale;
                }

                barcodeValue = scan.Substring(pattern.Length);
                return EBarcodeTypes.NotStandart;
            }

            if (IsBarcode(scan))
            {
                itemCode = scan;
                return EBarcodeTypes.Standart;
            }

            return EBarcodeTypes.Unknown;
        }

        /// <inheritdoc/>
        public bool IsEmail(string email) => BaseValidator.IsEMail(email);

        /// <summary>
        /// In Bulgaria an EIK/BULSTAT or EGN with right check digits; elsewhere 6 to 15 digits.
        /// </summary>
        public bool IsValidTaxNumber(string taxNumber)
        {
            if (IsBulgaria)
            {
                return BaseValidator.IsTaxNumber(ref taxNumber);
            }

            taxNumber = taxNumber?.Trim() ?? string.Empty;
            return taxNumber.Length is >= 6 and <= 15 && taxNumber.All(char.IsAsciiDigit);
        }

        /// <summary>
        /// A Bulgarian VAT number (BG and a valid EIK or EGN); in another country its own prefix
        /// followed by 2 to 13 letters or digits.
        /// </summary>
        public bool IsValidVATNumber(string vatNumber)
        {
            if (IsBulgaria || (vatNumber?.Trim().StartsWith("BG", StringComparison.OrdinalIgnoreCase) ?? false))
            {
                return BaseValidator.IsVATNumber(vatNumber);
            }

            return foreignVATNumber.IsMatch(vatNumber?.Trim().ToUpperInvariant() ?? string.Empty);
        }

        /// <summary>
        /// ISO 13616: country letters, two check digits and up to 30 letters or digits; the number
        /// moved to the end of its letters-as-numbers form leaves 1 modulo 97. Spaces are ignored.
        /// </summary>
        public bool IsValidIBAN(string iban)
        {
            string value = (iban ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
            if (value.Length < 15 || value.Length > 34 || !char.IsAsciiLetterUpper(value[0]) || !char.IsAsciiLetterUpper(value[1])
                || !char.IsAsciiDigit(value[2]) || !char.IsAsciiDigit(value[3]) || !value.All(char.IsAsciiLetterOrDigit))
            {
                return false;
            }

            string rearranged = value.Substring(4) + value.Substring(0, 4);
            string digits = string.Concat(rearranged.Select(c => char.IsAsciiDigit(c) ? c.ToString() : (c - 'A' + 10).ToString()));
            return BigInteger.Parse(digits) % 97 == 1;
        }

        /// <inheritdoc/>
        public bool IsBIC(string bic) => ValidationService.bic.IsMatch(bic?.Trim().ToUpperInvariant() ?? string.Empty);

        /// <inheritdoc/>
        public bool IsValidFiscalMemoryNumber(string number) => fiscalMemoryNumber.IsMatch(number?.Trim() ?? string.Empty);

        /// <inheritdoc/>
        public bool IsValidFiscalDeviceSerialNumber(string number) => fiscalDeviceSerialNumber.IsMatch(number?.Trim().ToUpperInvariant() ?? string.Empty);

        /// <summary>
        /// One to seven digits, not all zeros.
        /// </summary>
        public bool IsValidFiscalReceipt(string number) =>
            fiscalReceipt.IsMatch(number?.Trim() ?? string.Empty) && number.Trim().Any(c => c != '0');

        /// <summary>
        /// Four dot-separated numbers 0..255 (no leading zeros).
        /// </summary>
        public bool IsValidIPAddress(string address)
        {
            string[] parts = (address ?? string.Empty).Trim().Split('.');
            return parts.Length == 4 && parts.All(p => p.Length is > 0 and <= 3 && p.All(char.IsAsciiDigit)
                                                       && (p.Length == 1 || p[0] != '0') && int.Parse(p) <= 255);
        }

        /// <inheritdoc/>
        public bool IsValidIPPort(int port) => port > IPEndPoint.MinPort && port <= IPEndPoint.MaxPort;

        #endregion

        #region Private properties

        /// <summary>
        /// Whether the program works in Bulgaria (also when no country is set).
        /// </summary>
        private bool IsBulgaria => settingsService?.Country is null || settingsService.Country == ECountries.Bulgaria;

        #endregion
    }
}
