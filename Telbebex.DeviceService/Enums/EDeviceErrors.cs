/*
 * Lists the error kinds a DeviceException reports; DeviceException maps each recognised wrapped
 * exception to one of these, and Unknown, value 0, remains when no case sets another.
 */
namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Possible device exceptions
    /// </summary>
    public enum EDeviceErrors
    {
        Unknown,
        DeviceIsBusy,
        UnsupportedProtocol,
        UnsupportedCommand,
        ManualOperation,
        ConnectionFailed,
        ProtocolError,
        DeviceNotResponding,
        CommunicationFailed,
        CommandCanNotBeExecuted,
        DailyReportNeeded,
        PrintDataIsNotInitialized,
        IncorrectIPAddress,
        ConnectionIsOpen,
        UnexistingSerialPort,
        InvalidManufacturer,
        InvalidModel,
        FileToSaveReceiptIsLocked
    }
}
