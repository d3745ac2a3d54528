namespace AvaloniaControls11.Services.MainWindow
{
    /// <summary>
    /// Gives access to the application's main window (the owner of dialogs).
    /// </summary>
    public interface IMainWindowProvider
    {
        /// <summary>
        /// Gets the main window, or null when none is shown.
        /// </summary>
        Window? GetMainWindow();
    }
}
