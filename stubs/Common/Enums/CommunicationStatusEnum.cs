// Stands in for the communication-status enum of the device-common library.
namespace Common.Enums
{
    /// <summary>
    /// Why an exchange with a device failed.
    /// </summary>
    public enum CommunicationStatusEnum
    {
        CONNECTION_FAILED,
        PROTOCOL_ERROR,
        DEVICE_NOT_RESPONDING
    }
}
