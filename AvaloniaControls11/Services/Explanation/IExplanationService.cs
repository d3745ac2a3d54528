namespace AvaloniaControls11.Services.Explanation
{
    /// <summary>
    /// Shows the help text (explanation) of the control the user works with.
    /// </summary>
    public interface IExplanationService
    {
        /// <summary>
        /// Gets the explanation currently shown.
        /// </summary>
        string Explanation { get; }

        /// <summary>
        /// Raised when the explanation changes.
        /// </summary>
        event Action<string>? ExplanationChanged;

        /// <summary>
        /// Shows the explanation of the given key (empty key clears it).
        /// </summary>
        void ShowExplanation(string? explanationKey);
    }
}
