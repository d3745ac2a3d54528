// Replaces the barcode kind enum of the maker's common library: what a scanned code turned out to be.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of a scanned code.
    /// </summary>
    public enum EBarcodeTypes
    {
        /// <summary>
        /// Matches no barcode rule.
        /// </summary>
        Unknown,

        /// <summary>
        /// A standard EAN/UPC barcode.
        /// </summary>
        Standart,

        /// <summary>
        /// Starts with a stored non-standard barcode; the rest of the scan is a value.
        /// </summary>
        NotStandart,

        /// <summary>
        /// An in-store (scale) EAN-13 label starting with a stored barcode; the rest carries the weight.
        /// </summary>
        Scale
    }
}
