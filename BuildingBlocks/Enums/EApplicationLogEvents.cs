namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Level of an application log record.
    /// </summary>
    public enum EApplicationLogEvents
    {
        Debug,
        Warning,
        LicenceActivation,
        Error
    }
}
