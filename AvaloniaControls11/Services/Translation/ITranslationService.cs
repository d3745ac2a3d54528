using System;

namespace AvaloniaControls11.Services.Translation
{
    /// <summary>
    /// Defines methods for managing translation resources in an application.
    /// </summary>
    public interface ITranslationService
    {
        /// <summary>
        /// Triggers when language has changed
        /// </summary>
        event Action LanguageChanged;

        /// <summary>
        /// Retrieves a translation for the specified key.
        /// </summary>
        /// <param name="key">The key identifying the translation resource.</param>
        /// <returns>The translated string corresponding to the given key.</returns>
        public string Localize(string key);

        /// <summary>
        /// Retrieves a explanation for the specified key.
        /// </summary>
        /// <param name="key">The key identifying the explanation resource.</param>
        /// <returns>The explanation corresponding to the given key.</returns>
        public string GetExplanation(string key);
    }

}
