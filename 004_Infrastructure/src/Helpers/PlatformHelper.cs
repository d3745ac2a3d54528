using System;
using Infrastructure.Enums;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// The operating system the program runs on.
    /// </summary>
    public static class PlatformHelper
    {
        /// <summary>The running operating system.</summary>
        public static EOperatingSystemTypes CurrentOperatingSystem =>
            OperatingSystem.IsWindows() ? EOperatingSystemTypes.WinNT
            : OperatingSystem.IsAndroid() ? EOperatingSystemTypes.Android
            : OperatingSystem.IsLinux() ? EOperatingSystemTypes.Linux
            : OperatingSystem.IsIOS() ? EOperatingSystemTypes.iOS
            : OperatingSystem.IsMacOS() ? EOperatingSystemTypes.OSX
            : OperatingSystem.IsBrowser() ? EOperatingSystemTypes.Browser
            : EOperatingSystemTypes.Unknown;
    }
}
