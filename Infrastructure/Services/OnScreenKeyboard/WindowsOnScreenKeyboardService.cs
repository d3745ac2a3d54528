using System.Diagnostics;

namespace Infrastructure.Services.OnScreenKeyboard
{
    /// <summary>
    /// The on-screen keyboard of Windows (osk.exe).
    /// </summary>
    public class WindowsOnScreenKeyboardService : AbstractOnScreenKeyboardService
    {
        /// <inheritdoc/>
        protected override ProcessStartInfo CreateStartInfo() => new ProcessStartInfo("osk.exe") { UseShellExecute = true };
    }
}
