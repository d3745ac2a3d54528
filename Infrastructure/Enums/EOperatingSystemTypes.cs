namespace Infrastructure.Enums
{
    /// <summary>
    /// Operating systems the program tells apart (the names of Avalonia 0.10's OperatingSystemType,
    /// which Avalonia 11 no longer has).
    /// </summary>
    public enum EOperatingSystemTypes
    {
        Unknown,
        WinNT,
        Linux,
        OSX,
        Android,
        iOS,
        Browser
    }
}
