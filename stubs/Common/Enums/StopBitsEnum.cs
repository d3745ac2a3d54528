// Stands in for the stop-bits enum of the device-common library. The numbers are those of
// System.IO.Ports.StopBits, which the serial communicator casts to.
namespace Common.Enums
{
    /// <summary>
    /// Serial port stop bits.
    /// </summary>
    public enum StopBitsEnum
    {
        NONE = 0,
        ONE = 1,
        One = ONE,
        TWO = 2,
        ONE_POINT_FIVE = 3
    }
}
