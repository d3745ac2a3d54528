using System;

namespace BuildingBlocks.Services.Scan
{
    /// <summary>
    /// Barcode scanner on a serial port.
    /// </summary>
    public interface IScanService
    {
        /// <summary>
        /// Raised with the data of every scan.
        /// </summary>
        event Action<string> SendScannedDataEvent;

        /// <summary>
        /// (Re)starts listening on the scanner port of the settings; false when there is none.
        /// </summary>
        bool Start();
    }
}
