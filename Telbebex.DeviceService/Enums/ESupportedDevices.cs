namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Supported devices
    /// </summary>
    public enum ESupportedDevices
    {
        /// <summary>
        /// Identifies the device kind that raised a DeviceException.
        /// </summary>
        POSTerminal,
        FiscalDevice,
        Printer,
        Scales,

        /// <summary>Same as <see cref="POSTerminal"/> (the infrastructure layer's spelling).</summary>
        PosTerminal = POSTerminal
    }
}
