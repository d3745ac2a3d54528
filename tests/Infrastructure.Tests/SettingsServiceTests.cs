/*
 * Exercises the settings service against a fresh SQLite file, always proving persistence by
 * building a second instance over the same database. The tests cover three areas: groups saved
 * through UpdateSettings against properties that persist as soon as they are set, the licence
 * state with its change event, and the language switch. The language switch drives both the
 * translation service and an overridable hook for dependent services. Most tests use the
 * key-echoing translator; the language test swaps in a fake that records what ChangeLanguage
 * received.
 */
using System;
using BuildingBlocks.Enums;
using DataBase.Repositories;
using Infrastructure.Services.Settings;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    public class SettingsServiceTests
    {
        [Fact]
        public void SavedValuesAreReadBackByANewInstance()
        {
            using var db = new TempDatabase();
            var settings = new SettingsService(new SettingsRepository(db.Options), Doubles.Translator(), null, typeof(SettingsServiceTests));
            settings.AppSettings[ESettingKeys.COMPANY_NAME].Value = "Shop Ltd";
            settings.POSTerminalSettings[ESettingKeys.POSTerminalIPPort].SetValue<int>(4001);
            settings.AppSettings[ESettingKeys.UniqueSaleNumber].Value = "5";
            // Only the groups passed to UpdateSettings are written, and these two calls are what
            // make the company name and terminal port readable by the new instance.
            settings.UpdateSettings(ESettingGroups.COMPANY);
            settings.UpdateSettings(ESettingGroups.Devices);
            // These two properties are written without any UpdateSettings call, which is why the
            // new instance below still sees 42 and Romania.
            settings.UniqueSaleNumber = 42;
            settings.Country = ECountries.Romania;

            var reread = new SettingsService(new SettingsRepository(db.Options), Doubles.Translator(), null, typeof(SettingsServiceTests));

            Assert.Equal("Shop Ltd", reread.AppSettings[ESettingKeys.COMPANY_NAME].ParseTo<string>());
            Assert.Equal(4001, reread.POSTerminalSettings[ESettingKeys.POSTerminalIPPort].ParseTo<int>());
            // The additional settings were not saved, and the counter is kept apart from the typed number.
            Assert.Equal(0, reread.AppSettings[ESettingKeys.UniqueSaleNumber].ParseTo<int>());
            // The counter is read back as a ulong, hence 42UL rather than an int literal.
            Assert.Equal(42UL, reread.UniqueSaleNumber);
            Assert.Equal(ECountries.Romania, reread.Country);
        }

        [Fact]
        public void LicenceStaysInactiveWithoutAnActivation_AndAfterItsExpirationDate()
        {
            using var db = new TempDatabase();
            var settings = new SettingsService(new SettingsRepository(db.Options), Doubles.Translator(), null, typeof(SettingsServiceTests));
            int changes = 0;
            settings.LicenseDataChanged += () => changes++;

            Assert.False(settings.IsActiveLicense);
            // A date in the past leaves the licence inactive, even once an expiration date exists.
            settings.ExpirationDate = DateTime.Today.AddDays(-1);
            Assert.False(settings.IsActiveLicense);
            // Setting ExpirationDate raises LicenseDataChanged exactly once.
            Assert.Equal(1, changes);
            // A fresh instance reading the stored data reaches the same inactive state.
            Assert.False(new SettingsService(new SettingsRepository(db.Options), Doubles.Translator(), null, typeof(SettingsServiceTests)).IsActiveLicense);
        }

        [Fact]
        public void LanguageChangeSwitchesTranslationAndDependentServices()
        {
            using var db = new TempDatabase();
            ELanguages translated = null;
            var translator = Fake<BuildingBlocks.Services.Translation.ITranslationService>.Create(("ChangeLanguage", (_, a) => translated = (ELanguages)a[0]));
            var settings = new LanguageAwareSettings(new SettingsRepository(db.Options), translator);
            // Constructing the service already applies the stored or default language, so the fake
            // has seen Bulgarian before any property is set.
            Assert.Equal(ELanguages.Bulgarian, translated);

            settings.AppLanguage = ELanguages.English;

            Assert.Equal(ELanguages.English, translated);
            // The override recorded the language passed to UpdateDependentServices, which shows
            // the AppLanguage setter forwards the new value there too.
            Assert.Equal(ELanguages.English, settings.Updated);
            Assert.Equal(ELanguages.English, new SettingsService(new SettingsRepository(db.Options), translator, null, typeof(SettingsServiceTests)).AppLanguage);
        }

        private class LanguageAwareSettings : SettingsService
        {
            public LanguageAwareSettings(SettingsRepository repository, BuildingBlocks.Services.Translation.ITranslationService translator)
                : base(repository, translator, null, typeof(SettingsServiceTests))
            {
            }

            public ELanguages Updated { get; private set; }

            /// <summary>
            /// Replaces the hook with a recorder, so the test can observe the call without the real
            /// dependent services.
            /// </summary>
            protected override void UpdateDependentServices(ELanguages language) => Updated = language;
        }
    }
}
