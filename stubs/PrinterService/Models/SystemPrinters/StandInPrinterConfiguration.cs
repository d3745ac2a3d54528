// Part of the stand-in for the printer driver library: a catalogue entry of a stand-in printer,
// with the serial and fiscal memory numbers the stand-in reports.
using Common.Enums;
using Common.Interfaces;

namespace PrinterService.Models
{
    /// <summary>
    /// A stand-in printer model.
    /// </summary>
    public class StandInPrinterConfiguration : DefaultPrinterConfiguration
    {
        /// <summary>Serial number the device reports; also the name of its journal folder.</summary>
        public string SerialNumber { get; set; }

        /// <summary>Fiscal memory number the device reports.</summary>
        public string FiscalMemoryNumber { get; set; }
    }
}

namespace PrinterService.Models.SystemPrinters
{
    /// <summary>
    /// The connection of a printer of the operating system: its driver, by printer name.
    /// </summary>
    public class SystemPrinterConfiguration : IConfiguration
    {
        public SystemPrinterConfiguration(string printerName)
        {
            Name = printerName;
        }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public SupportedCommunicationEnum Type => SupportedCommunicationEnum.SystemDriver;
    }
}
