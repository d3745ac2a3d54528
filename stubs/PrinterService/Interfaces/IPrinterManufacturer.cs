// Stands in for the manufacturer contract of the printer driver library.
using PrinterService.Enums;

namespace PrinterService.Interfaces
{
    /// <summary>
    /// A maker of printers.
    /// </summary>
    public interface IPrinterManufacturer
    {
        SupportedPrinterManufacturers Manufacturer { get; }
        string Name { get; }
    }
}
