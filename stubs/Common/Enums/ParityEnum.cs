// Stands in for the parity enum of the device-common library. The numbers are those of
// System.IO.Ports.Parity, which the serial communicator casts to.
namespace Common.Enums
{
    /// <summary>
    /// Serial port parity.
    /// </summary>
    public enum ParityEnum
    {
        NONE = 0,
        None = NONE,
        Odd = 1,
        Even = 2,
        Mark = 3,
        Space = 4
    }
}
