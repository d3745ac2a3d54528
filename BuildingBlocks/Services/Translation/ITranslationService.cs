using System;
using System.Collections.Generic;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Translation
{
    /// <summary>
    /// Translates interface and document keys into the current language.
    /// </summary>
    public interface ITranslationService
    {
        /// <summary>
        /// Raised after the current language changed.
        /// </summary>
        event Action LanguageChanged;

        /// <summary>
        /// Supported languages: language code (ELanguages.CombineCode) and name.
        /// </summary>
        IDictionary<string, string> SupportedLanguages { get; }

        /// <summary>
        /// Code of the current language.
        /// </summary>
        string CurrentLanguageCode { get; }

        /// <summary>
        /// Switches the texts to the given language and raises <see cref="LanguageChanged"/>.
        /// </summary>
        void ChangeLanguage(ELanguages language);

        /// <summary>
        /// Text of an interface key.
        /// </summary>
        string LocalizeInterface(string key);

        /// <summary>
        /// Text of a document key.
        /// </summary>
        string LocalizeDocument(string key);

        /// <summary>
        /// Explanation (help text) of a key.
        /// </summary>
        string GetExplanation(string key);
    }
}
