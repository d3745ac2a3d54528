namespace BuildingBlocks.Services.OnScreenKeyboard
{
    /// <summary>
    /// The system's on-screen keyboard.
    /// </summary>
    public interface IOnScreenKeyboardService
    {
        /// <summary>
        /// Whether the keyboard is shown.
        /// </summary>
        bool IsKeyboardVisible { get; }

        /// <summary>
        /// Shows the keyboard.
        /// </summary>
        void ShowKeyboard();

        /// <summary>
        /// Hides the keyboard.
        /// </summary>
        void HideKeyboard();
    }
}
