/*
 * Satisfies the translation contract by returning each key unchanged for both localization and
 * explanation, and never raises the language-changed event.
 */
using System;
using System.Linq.Expressions;

namespace AvaloniaControls11.Services.Translation
{
    public class MockTranslationService : ITranslationService
    {
        public event Action? LanguageChanged;

        public string GetExplanation(string key)
            => key;

        public string Localize(string key)
            => key;
    }
}
