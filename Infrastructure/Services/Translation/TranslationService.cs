using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Translation
{
    /// <summary>
    /// Translates interface, document and explanation keys. The texts of each language are one JSON
    /// object (key → text) shipped inside this assembly as Assets/Translations/&lt;ISO 639-1 code&gt;.json.
    /// A key the current language lacks is taken from English; a key English lacks too shows as itself.
    /// </summary>
    public class TranslationService : BuildingBlocks.Services.Translation.ITranslationService,
        AvaloniaControls11.Services.Translation.ITranslationService
    {
        #region Variables

        /// <summary>
        /// Texts already read, by ISO 639-1 code (an empty table for a language without a file).
        /// </summary>
        private static readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, string>> loadedTexts =
            new ConcurrentDictionary<string, IReadOnlyDictionary<string, string>>();

        /// <summary>
        /// Current language.
        /// </summary>
        private ELanguages language;

        /// <summary>
        /// Texts of the current language.
        /// </summary>
        private IReadOnlyDictionary<string, string> texts;

        /// <summary>
        /// English texts, used for keys the current language lacks.
        /// </summary>
        private readonly IReadOnlyDictionary<string, string> defaultTexts;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationService"/> class in English.
        /// </summary>
        public TranslationService()
        {
            language = ELanguages.English;
            defaultTexts = GetTexts(ELanguages.English);
            texts = defaultTexts;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the current language changed.
        /// </summary>
        public event Action LanguageChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Every interface language (culture code → its name in the current language).
        /// </summary>
        public IDictionary<string, string> SupportedLanguages =>
            ELanguages.List.OrderBy(l => l.Value).ToDictionary(l => l.CombineCode, l => LocalizeInterface(l.EnumValue.ToString()));

        /// <summary>
        /// Culture code of the current language (ELanguages.CombineCode).
        /// </summary>
        public string CurrentLanguageCode => language.CombineCode;

        #endregion

        #region Methods

        /// <summary>
        /// Switches the texts to the given language and raises <see cref="LanguageChanged"/>; the
        /// current language changes nothing.
        /// </summary>
        public void ChangeLanguage(ELanguages language)
        {
            if (language == null || language == this.language)
            {
                return;
            }

            texts = GetTexts(language);
            this.language = language;
            LanguageChanged?.Invoke();
        }

        /// <summary>
        /// Text of an interface key.
        /// </summary>
        public string LocalizeInterface(string key) => Translate(key);

        /// <summary>
        /// Text of an interface key (the controls library's name for <see cref="LocalizeInterface"/>).
        /// </summary>
        public string Localize(string key) => Translate(key);

        /// <summary>
        /// Text of a key printed on a document.
        /// </summary>
        public string LocalizeDocument(string key) => Translate(key);

        /// <summary>
        /// Explanation (help text) of a key.
        /// </summary>
        public string GetExplanation(string key) => Translate(key);

        /// <summary>
        /// Text of the key in the current language, else in English, else the key itself.
        /// </summary>
        private string Translate(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key ?? string.Empty;
            }

            if (texts.TryGetValue(key, out string text) || defaultTexts.TryGetValue(key, out text))
            {
                return text;
            }

            return key;
        }

        /// <summary>
        /// Texts of a language, read once from its embedded file.
        /// </summary>
        private static IReadOnlyDictionary<string, string> GetTexts(ELanguages language)
            => loadedTexts.GetOrAdd(language.Alpha2Code, ReadTexts);

        /// <summary>
        /// Reads the embedded file Assets/Translations/&lt;code&gt;.json; an empty table when there is none.
        /// </summary>
        private static IReadOnlyDictionary<string, string> ReadTexts(string code)
        {
            Assembly assembly = typeof(TranslationService).Assembly;
            string suffix = $".Translations.{code}.json";
            string resource = assembly.GetManifestResourceNames()
                .FirstOrDefault(name => name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase));

            if (resource == null)
            {
                return new Dictionary<string, string>();
            }

            using Stream stream = assembly.GetManifestResourceStream(resource);
            using StreamReader reader = new StreamReader(stream);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd())
                ?? new Dictionary<string, string>();
        }

        #endregion
    }
}
