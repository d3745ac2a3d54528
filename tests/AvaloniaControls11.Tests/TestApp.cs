/*
 * Registers TestApp as the headless application for the assembly's UI tests. Initialize loads the
 * Fluent and DataGrid styles, then hands the global service registry the two test services below,
 * so controls can localize text and show explanations.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;
using AvaloniaControls11.Services;
using AvaloniaControls11.Services.Explanation;
using AvaloniaControls11.Services.Translation;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(AvaloniaControls11.Tests.TestApp))]

namespace AvaloniaControls11.Tests
{
    /// <summary>
    /// The headless test application: Fluent and DataGrid themes, and the library's services.
    /// </summary>
    public class TestApp : Application
    {
        /// <summary>
        /// Static, so tests can switch language through TestApp.Translation.ChangeLanguage on the
        /// same instance the services received.
        /// </summary>
        public static TestTranslationService Translation { get; } = new TestTranslationService();

        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions());

        public override void Initialize()
        {
            Styles.Add(new FluentTheme());
            // The Source URI is absolute and points into the DataGrid assembly; the base URI only
            // names this assembly.
            Styles.Add(new StyleInclude(new Uri("avares://AvaloniaControls11.Tests"))
            {
                Source = new Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml")
            });
            GlobalService.Instance.InitializeServices(Translation, new TestExplanationService());
        }
    }

    /// <summary>
    /// Translates from a switchable dictionary; unknown keys come back unchanged.
    /// </summary>
    public class TestTranslationService : ITranslationService
    {
        public event Action LanguageChanged;

        public Dictionary<string, string> Texts { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the dictionary outright before raising LanguageChanged, so handlers read the
        /// new texts; keys absent from the new dictionary fall back to the key itself.
        /// </summary>
        public void ChangeLanguage(Dictionary<string, string> texts)
        {
            Texts = texts;
            LanguageChanged?.Invoke();
        }

        public string Localize(string key) => Texts.TryGetValue(key, out string text) ? text : key;

        public string GetExplanation(string key) => key;
    }

    public class TestExplanationService : IExplanationService
    {
        public string Explanation { get; private set; } = string.Empty;

        public event Action<string> ExplanationChanged;

        public void ShowExplanation(string explanationKey)
        {
            // Null becomes empty, so neither Explanation nor the event argument is ever null.
            Explanation = explanationKey ?? string.Empty;
            ExplanationChanged?.Invoke(Explanation);
        }
    }
}
