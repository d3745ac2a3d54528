namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Devices whose connection state is reported (POSterminal and POSTerminal are the same device).
    /// </summary>
    public enum EDevices
    {
        FiscalDevice,
        POSTerminal,
        POSterminal = POSTerminal,
        Scales,
        Scanner
    }
}
