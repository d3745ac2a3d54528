using System;
using AvaloniaControls11.Services;
using AvaloniaControls11.Services.Explanation;

namespace Infrastructure.Services.Explanation
{
    /// <summary>
    /// Holds the explanation (help text) of the control the user works with; the text of a key comes
    /// from the translation service given to <see cref="GlobalService"/>.
    /// </summary>
    public class ExplanationService : IExplanationService
    {
        #region Variables

        /// <summary>
        /// Explanation currently shown.
        /// </summary>
        private string explanation = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the explanation currently shown.
        /// </summary>
        public string Explanation => explanation;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the explanation changes.
        /// </summary>
        public event Action<string>? ExplanationChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Shows the explanation of the given key in the current language; an empty key clears it.
        /// </summary>
        public void ShowExplanation(string? explanationKey)
        {
            string text = string.IsNullOrEmpty(explanationKey)
                ? string.Empty
                : GlobalService.Instance.TranslationService.GetExplanation(explanationKey);

            if (text == explanation)
            {
                return;
            }

            explanation = text;
            ExplanationChanged?.Invoke(explanation);
        }

        #endregion
    }
}
