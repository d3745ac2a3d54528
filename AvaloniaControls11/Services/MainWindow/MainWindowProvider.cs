using Avalonia.Controls.ApplicationLifetimes;

namespace AvaloniaControls11.Services.MainWindow
{
    /// <summary>
    /// Returns the main window of the classic desktop lifetime.
    /// </summary>
    public class MainWindowProvider : IMainWindowProvider
    {
        /// <inheritdoc />
        public Window? GetMainWindow()
            => (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;
    }
}
