using System.Diagnostics;

namespace Infrastructure.Services.OnScreenKeyboard
{
    /// <summary>
    /// The on-screen keyboard of Linux desktops ("onboard").
    /// </summary>
    public class LinuxOnScreenKeyboardService : AbstractOnScreenKeyboardService
    {
        /// <inheritdoc/>
        protected override ProcessStartInfo CreateStartInfo() => new ProcessStartInfo("onboard") { UseShellExecute = false };
    }
}
