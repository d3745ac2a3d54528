/*
 * Registers the application's styles for the inherited theme service: its InitThemes override adds
 * one StyleInclude, keyed by EThemeStyle.Standart, to the styles collection.
 */
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;
using Infrastructure.Services.Themes;
using My100R_Avalonia11.Enums;

namespace My100R_Avalonia11.Services.Theme
{
	/// <summary>
	/// Service for theme
	/// </summary>
	internal class ThemeService : AbstractAvaloniaThemeService<EThemeStyle>
	{
		/// <summary>
		/// Init themes
		/// </summary>
		protected override void InitThemes()
		{
			// The same avares URI is given as both the base URI and the Source of the
			// StyleInclude.
			styles.Add(EThemeStyle.Standart, new StyleInclude(new System.Uri("avares://My100R_Avalonia11/Styles/StandartStyle.axaml")) { Source = new System.Uri("avares://My100R_Avalonia11/Styles/StandartStyle.axaml") });
		}
	}
}
