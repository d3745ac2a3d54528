/*
 * Tests the translation service in four ways: texts follow the chosen language, a missing key
 * falls back first to English and then to the key itself, and LanguageChanged fires only on a real
 * change. The last test scans the solution's C# and AXAML sources for every translation key they
 * name, using the keyUses patterns. It then requires each JSON file under
 * Infrastructure/Assets/Translations to define all of those keys plus every English key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Infrastructure.Services.Translation;
using Newtonsoft.Json;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    public class TranslationServiceTests
    {
        /// <summary>
        /// Where the code and XAML name a translation key: a literal with a key prefix, a key property set to a
        /// literal, a literal passed to a localize call or key attribute, and the explanation key argument of
        /// the menu and document-field builders.
        /// </summary>
        private static readonly Regex[] keyUses =
        {
            new Regex("\"((?:str|msg|mnu|hint)[A-Z0-9_]\\w*)\""),
            new Regex("(?:LocalizeTextKey|LocalizePlaceholderKey|ExplanationKey)\\s*=\\s*\"([^\"{][^\"]*)\""),
            new Regex("(?:LocalizeInterface|LocalizeDocument|GetExplanation|Localize|GetDocumentLabel)\\(\\s*\"([^\"]+)\"\\s*\\)"),
            new Regex("(?:LocalizationKey|ValidationFieldName)\\(\\s*\"([^\"]+)\"\\s*\\)"),
            new Regex("(?:CreateDatePicker|CreateParameterTextBox|CreateDocumentTextBox|MainMenuItemModel)\\([^\"]*\"[^\"]*\"\\s*,\\s*\"(\\w+)\""),
        };

        [Fact]
        public void Texts_FollowTheChosenLanguage()
        {
            TranslationService service = new TranslationService();
            Assert.Equal("Invoice", service.LocalizeInterface("strInvoice"));
            // SupportedLanguages is keyed by a language's CombineCode, and with the default
            // language active it names Bulgarian in English.
            Assert.Equal("Bulgarian", service.SupportedLanguages[ELanguages.Bulgarian.CombineCode]);

            service.ChangeLanguage(ELanguages.Bulgarian);

            Assert.Equal("Фактура", service.LocalizeInterface("strInvoice"));
            // Localize returns the same text as LocalizeInterface for this key.
            Assert.Equal("Фактура", service.Localize("strInvoice"));
            Assert.Equal(ELanguages.Bulgarian.CombineCode, service.CurrentLanguageCode);
        }

        [Fact]
        public void MissingKey_FallsBackToEnglish_ThenShowsTheKey()
        {
            TranslationService service = new TranslationService();
            service.ChangeLanguage(ELanguages.German);

            // Under German the test expects the English text for strSale.
            Assert.Equal("Sale", service.LocalizeInterface("strSale"));
            // A key found in no file comes back unchanged.
            Assert.Equal("strNoSuchKey", service.LocalizeDocument("strNoSuchKey"));
        }

        [Fact]
        public void ChangeLanguage_RaisesLanguageChanged_OnlyWhenTheLanguageChanges()
        {
            TranslationService service = new TranslationService();
            int raised = 0;
            service.LanguageChanged += () => raised++;

            service.ChangeLanguage(ELanguages.Bulgarian);
            // Asking again for the current language raises nothing, so the count stays at one.
            service.ChangeLanguage(ELanguages.Bulgarian);

            Assert.Equal(1, raised);
        }

        [Fact]
        public void EveryKeyUsedInCodeAndXaml_IsInEveryLanguageFile()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder holding Pos.sln, so the test has to
            // run from inside the solution tree.
            while (!File.Exists(Path.Combine(root, "Pos.sln")))
            {
                root = Path.GetDirectoryName(root)!;
            }

            HashSet<string> keys = new HashSet<string>();
            foreach (string part in new[] { "AvaloniaControls11", "AxisInfrastructure", "AxisUnoUI", "Infrastructure", "Telbebex.DeviceService",
                "Telbebex.ExchangeDataService", "Telbebex.IntegrationService", "Telbebex.SearchService", "My100R_Avalonia11" })
            {
                // Build output folders (obj, bin, CompiledAvaloniaXaml) are skipped so that
                // generated copies of sources add no keys.
                foreach (string file in Directory.EnumerateFiles(Path.Combine(root, part), "*.*", SearchOption.AllDirectories)
                    .Where(f => (f.EndsWith(".cs") || f.EndsWith(".axaml"))
                        && !Regex.IsMatch(f, @"[\\/](obj|bin|CompiledAvaloniaXaml)[\\/]")))
                {
                    string text = File.ReadAllText(file);
                    // Each pattern captures the key in group 1. A quoted "strInvoice" matches the
                    // prefix pattern, while "string" does not, because a lowercase letter follows
                    // "str". The property pattern skips values starting with a brace, such as
                    // bindings.
                    foreach (Regex use in keyUses)
                    {
                        keys.UnionWith(use.Matches(text).Select(m => m.Groups[1].Value));
                    }
                }
            }

            // Guards against a wrong root folder or broken patterns passing with too few keys
            // found.
            Assert.True(keys.Count > 400, $"only {keys.Count} keys found");
            string folder = Path.Combine(root, "Infrastructure", "Assets", "Translations");
            // Adding the English file's keys makes every other language file match English key for
            // key, on top of the keys found in the sources.
            keys.UnionWith(JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(folder, "en.json")))!.Keys);
            foreach (string file in Directory.GetFiles(folder, "*.json"))
            {
                Dictionary<string, string> texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))!;
                // A failure lists every missing key as "file: key", sorted, instead of stopping at
                // the first one.
                Assert.Empty(keys.Except(texts.Keys).Select(key => $"{Path.GetFileName(file)}: {key}").OrderBy(key => key));
            }
        }
    }
}
