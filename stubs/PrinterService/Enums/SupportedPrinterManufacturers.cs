// Stands in for the printer-manufacturer enum of the printer driver library. Invalid, DefaultPrinter
// and Unknown are one value: a name that is not recognised.
namespace PrinterService.Enums
{
    /// <summary>
    /// Makers of printers and fiscal devices.
    /// </summary>
    public enum SupportedPrinterManufacturers
    {
        Invalid = 0,
        DefaultPrinter = Invalid,
        Unknown = Invalid,
        /// <summary>Printers of the operating system.</summary>
        System,
        PNServiceEJournal,
        PNServiceWeb,
        Profi,
        BeenFree,
        /// <summary>The stand-in devices, which print to text files.</summary>
        StandIn
    }
}
