namespace AvaloniaControls11.Controls.Windows
{
    /// <summary>
    /// The application start-up work shown by the <see cref="SplashScreen"/>.
    /// </summary>
    public interface ILoading
    {
        /// <summary>
        /// Raised with the progress (0-100) and a status message while the start-up runs.
        /// </summary>
        event Action<int, string> LoadingStatusChanged;

        /// <summary>
        /// Runs the start-up work.
        /// </summary>
        Task StartUpApplicationAsync();
    }
}
