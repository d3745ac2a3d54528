using Avalonia.Media;
using AvaloniaControls11.Controls.MessageBox.Enums;

namespace AvaloniaControls11.Controls.MessageBox.Models
{
    /// <summary>
    /// Applies a <see cref="EMessageBoxStyles"/> look to a dialog window.
    /// </summary>
    public static class DialogBoxExtensions
    {
        /// <summary>
        /// Sets the window look of the given style.
        /// </summary>
        public static void SetStyle(this Window window, EMessageBoxStyles style)
        {
            switch (style)
            {
                case EMessageBoxStyles.BasicWindow:
                    window.FontFamily = FontFamily.Default;
                    window.ShowInTaskbar = false;
                    window.Topmost = true;
                    break;
            }
        }
    }
}
