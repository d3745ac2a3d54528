/*
 * Registers the application's single theme, Standart, with the shared Avalonia theme service. It
 * points to a style file packed inside the AxisUnoUI assembly.
 */
using AxisUnoUI.Enums;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;
using Infrastructure.Services.Themes;
using System;

namespace AxisUnoUI.Services.Theme
{
    /// <summary>
    /// Сервис работы с темами.
    /// </summary>
    /// <inheritdoc/>
    internal class ThemeService : AbstractAvaloniaThemeService<EThemeStyle>
    {
        /// <inheritdoc/>
        protected override void InitThemes()
        {
            // The same avares URI serves as both the base URI and the Source of the StyleInclude.
            styles.Add(EThemeStyle.Standart, new StyleInclude(new Uri("avares://AxisUnoUI/Styles/StandartStyle.axaml")) { Source = new Uri("avares://AxisUnoUI/Styles/StandartStyle.axaml") });
        }
    }
}
