/*
 * Base view model for choosing a country and a language. The constructor turns the settings'
 * supported lists into key/value items whose values are anonymous objects that hold a bitmap and
 * the enum value. Each selection setter pushes into AllRequiredPropertiesAreFilled, which keeps
 * ConfirmCommand disabled until both are chosen. Confirm reads the enum values back by reflection,
 * stores them in settings and raises ConfirmGot; derived classes supply the language images.
 */
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Avalonia.Media.Imaging;
using Infrastructure.Models.BaseModels;
using Telbebex.CommonLibrary.Enums;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Subjects;

namespace AxisInfrastructure.ViewModels;

public abstract class AbstractLocalizationViewModel : ReactiveUI.ReactiveObject
{
    #region Private fields

    private readonly ISettingsService settingsService;
    private readonly List<IKeyValue> countries;
    private readonly List<IKeyValue> languages;

    private IKeyValue selectedCountry;
    private IKeyValue selectedLanguage;

    #endregion

    #region Properties

    public event Action ConfirmGot;

    public BehaviorSubject<bool> AllRequiredPropertiesAreFilled { get; } = new BehaviorSubject<bool>(false);

    #endregion

    #region Constructors

    protected AbstractLocalizationViewModel(ISettingsService settingsService, ITranslationService translationService)
    {
        this.settingsService = settingsService;

        countries = new List<IKeyValue>();
        foreach (ECountries country in settingsService.SupportedCountries)
        {
            // Each country's flag bytes are wrapped in a stream that is disposed at the end of the
            // iteration.
            using var ms = new MemoryStream(country.Flag);
            countries.Add(new KeyValueModel()
            {
                Key = country.EnumValue == CountryEnums.Ukraine ? country.NativeName.Split(" ")[1] : country.NativeName,
                Value = new
                {
                    Bitmap = new Bitmap(ms),
                    EnumValue = country
                }
            });
        }

        languages = new List<IKeyValue>();
        foreach (ELanguages language in settingsService.SupportedLanguages)
        {
            languages.Add(new KeyValueModel
            {
                Key = translationService.SupportedLanguages[language.CombineCode],
                Value = new
                {
                    Bitmap = GetLanguageItemFlag(language),
                    EnumValue = language
                }
            });
        }

        // The subject starts false, so Confirm cannot run until both selections are set.
        var allPropertiesAreFilled = AllRequiredPropertiesAreFilled;

        ConfirmCommand = ReactiveUI.ReactiveCommand.Create(Confirm, allPropertiesAreFilled);
    }

    #endregion

    #region Public properties

    public IReadOnlyList<IKeyValue> Countries => countries;

    public IKeyValue SelectedCountry
    {
        get => selectedCountry;
        set
        {
            this.RaiseAndSetIfChanged(ref selectedCountry, value);

            AllRequiredPropertiesAreFilled.OnNext(SelectedCountry != null && SelectedLanguage != null);
        }
    }

    public IReadOnlyList<IKeyValue> Languages => languages;

    public IKeyValue SelectedLanguage
    {
        get => selectedLanguage;
        set
        {
            this.RaiseAndSetIfChanged(ref selectedLanguage, value);

            // Both setters compute the same condition, so clearing either selection disables
            // Confirm again.
            AllRequiredPropertiesAreFilled.OnNext(SelectedCountry != null && SelectedLanguage != null);
        }
    }

    public ReactiveUI.IReactiveCommand ConfirmCommand { get; }
    #endregion

    #region Protected methods

    protected abstract string GetLanguageItemFlag(ELanguages lang);

    #endregion

    #region Private methods

    private void Confirm()
    {
        // The values are anonymous types, so EnumValue is read by reflection. A null selection, a
        // missing property or a value of another type leaves the setting unchanged.
        if (SelectedLanguage?.Value?.GetType().GetProperty("EnumValue") is { } langProp && langProp.GetValue(SelectedLanguage?.Value) is ELanguages lang)
        {
            settingsService.AppLanguage = lang;
        }

        if (SelectedCountry?.Value?.GetType().GetProperty("EnumValue") is { } countryProp && countryProp.GetValue(SelectedCountry?.Value) is ECountries country)
        {
            settingsService.Country = country;
        }

        // Raised after both settings are handled, even when neither was written.
        ConfirmGot?.Invoke();
    }
    #endregion
}
