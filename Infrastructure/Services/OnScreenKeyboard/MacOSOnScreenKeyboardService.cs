using System.Diagnostics;

namespace Infrastructure.Services.OnScreenKeyboard
{
    /// <summary>
    /// The keyboard viewer of macOS.
    /// </summary>
    public class MacOSOnScreenKeyboardService : AbstractOnScreenKeyboardService
    {
        /// <inheritdoc/>
        protected override ProcessStartInfo CreateStartInfo() =>
            new ProcessStartInfo("/System/Library/Input Methods/KeyboardViewer.app/Contents/MacOS/KeyboardViewer") { UseShellExecute = false };
    }
}
