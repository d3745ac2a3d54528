namespace Infrastructure.Enums
{
    /// <summary>
    /// Operating systems the program tells apart (the names of Avalonia 0.10's OperatingSystemType,
    /// which Avalonia 11 no longer has); the running one is <see cref="Helpers.PlatformHelper.CurrentOperatingSystem"/>.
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
