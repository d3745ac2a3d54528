using System.Collections.Generic;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Validation
{
    /// <summary>
    /// Checks of barcodes, identifiers and addresses entered by the user.
    /// </summary>
    public interface IValidationService
    {
        /// <summary>
        /// Whether the text is a standard (EAN/UPC) barcode.
        /// </summary>
        bool IsBarcode(string barcode);

        /// <summary>
        /// Finds which of the non-standard barcode patterns the scan matches and splits it into the
        /// item code and the value it carries.
        /// </summary>
        EBarcodeTypes CheckBarcode(string scan, IEnumerable<string> patterns, out string itemCode, out string barcodeValue);

        /// <summary>
        /// Whether the text is an e-mail address.
        /// </summary>
        bool IsEmail(string email);

        /// <summary>
        /// Whether the text is a valid tax (registration) number.
        /// </summary>
        bool IsValidTaxNumber(string taxNumber);

        /// <summary>
        /// Whether the text is a valid VAT number.
        /// </summary>
        bool IsValidVATNumber(string vatNumber);

        /// <summary>
        /// Whether the text is a valid IBAN.
        /// </summary>
        bool IsValidIBAN(string iban);

        /// <summary>
        /// Whether the text is a bank identifier code.
        /// </summary>
        bool IsBIC(string bic);

        /// <summary>
        /// Whether the text is a fiscal memory number.
        /// </summary>
        bool IsValidFiscalMemoryNumber(string number);

        /// <summary>
        /// Whether the text is a fiscal device serial number.
        /// </summary>
        bool IsValidFiscalDeviceSerialNumber(string number);

        /// <summary>
        /// Whether the text is a fiscal receipt number.
        /// </summary>
        bool IsValidFiscalReceipt(string number);

        /// <summary>
        /// Whether the text is an IPv4 address.
        /// </summary>
        bool IsValidIPAddress(string address);

        /// <summary>
        /// Whether the number is a TCP port.
        /// </summary>
        bool IsValidIPPort(int port);
    }
}
