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
    }
}
