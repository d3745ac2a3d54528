// Stands in for the device-status contract of the printer driver library.
namespace PrinterService.Interfaces
{
    /// <summary>
    /// Status a device reports.
    /// </summary>
    public interface IStatusObject
    {
        /// <summary>True when the device refuses sales until a Z report is printed.</summary>
        bool DailyReportNeeded { get; }
    }
}
