// Stands in for the printer-type enum of the printer driver library. Invalid, Default, DEFAULT and
// Unknown are one value: a type that is not recognised.
namespace PrinterService.Enums
{
    /// <summary>
    /// Printer and fiscal device types.
    /// </summary>
    public enum SupportedPrintersEnum
    {
        Invalid = 0,
        Default = Invalid,
        DEFAULT = Invalid,
        Unknown = Invalid,
        SystemPrinter,
        AlgoBox,
        PrinterTest,
        Epson_TM_T9,
        /// <summary>Stand-in fiscal printer that prints to text files.</summary>
        StandInFiscalPrinter,
        /// <summary>Stand-in receipt printer that prints to text files.</summary>
        StandInReceiptPrinter
    }
}
