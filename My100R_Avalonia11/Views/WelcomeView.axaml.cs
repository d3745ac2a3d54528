/*
 * Welcome screen control that keeps its IsUpperCase property matched to the interface language: it
 * is true for any language except Georgian. The constructor loads the XAML, gets the translation
 * service from the Splat locator, subscribes to its LanguageChanged event and sets the first
 * value. Dispose removes the subscription.
 */
using Avalonia.Markup.Xaml;
using BuildingBlocks.Services.Language;
using Telbebex.CommonLibrary.Enums;

namespace My100R_Avalonia11.Views;

using System;
using Avalonia.Controls;
using Infrastructure.Extensions;
using Splat;

using Avalonia;

/// <summary>
/// Экран приветствия
/// </summary>
public partial class WelcomeView : UserControl, IDisposable
{
    /// <summary>
    /// Сервис трансляции экранных текстов
    /// </summary>
    private readonly BuildingBlocks.Services.Translation.ITranslationService translationService;

    /// <summary>
    /// Styled property that XAML can bind or style against; its default of false is replaced in the
    /// constructor.
    /// </summary>
    public static readonly StyledProperty<bool> IsUpperCaseProperty =
       AvaloniaProperty.Register<WelcomeView, bool>(nameof(IsUpperCase), false);

    public bool IsUpperCase
    {
        get => GetValue(IsUpperCaseProperty);
        set
        {
            SetValue(IsUpperCaseProperty, value);
        }
    }

    public WelcomeView()
    {
        InitializeComponent();

        // получение доступа к сервису трансляции экранных текстов и сообщений
        this.translationService = Locator.Current.GetRequiredService<BuildingBlocks.Services.Translation.ITranslationService>();
        // Subscribing here lets the casing follow later language switches while the view is alive.
        this.translationService.LanguageChanged += AppLanguage_Changed;

        // The code is compared as a string: a Georgian code gives false, and any other code gives
        // true.
        this.IsUpperCase = !this.translationService.CurrentLanguageCode.Equals(ELanguages.Georgian.CombineCode);
    }

    #region IDisposable

    /// <summary>
    /// Освобождение ресурсов
    /// </summary>
    public void Dispose()
    {
        // Without this, the service's event keeps a reference to the view and keeps calling its
        // handler.
        this.translationService.LanguageChanged -= AppLanguage_Changed;
    }
    #endregion

    #region Обработчики событий

    /// <summary>
    /// Обработка события "Смена языка интерфейса"
    /// </summary>
    private void AppLanguage_Changed()
    {
        // This uses the same rule as the constructor, so the initial value and later updates
        // always agree.
        this.IsUpperCase = !this.translationService.CurrentLanguageCode.Equals(ELanguages.Georgian.CombineCode);
    }

    #endregion

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
