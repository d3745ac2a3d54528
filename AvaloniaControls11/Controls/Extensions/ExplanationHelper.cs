using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// Hands a control's explanation key to the explanation service, when one is set up.
    /// </summary>
    internal static class ExplanationHelper
    {
        /// <summary>
        /// Shows the explanation of the key; does nothing for an empty key.
        /// </summary>
        internal static void Show(string? explanationKey)
        {
            if (string.IsNullOrEmpty(explanationKey))
            {
                return;
            }

            GlobalService.Instance.ExplanationService.ShowExplanation(explanationKey);
        }
    }
}
