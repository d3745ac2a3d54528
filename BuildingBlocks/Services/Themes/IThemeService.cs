namespace BuildingBlocks.Services.Themes
{
    /// <summary>
    /// Themes (style sheets) of the main window.
    /// </summary>
    /// <typeparam name="TTheme">Themes.</typeparam>
    /// <typeparam name="TStyle">Style type.</typeparam>
    /// <typeparam name="TWindow">Window type.</typeparam>
    public interface IThemeService<TTheme, TStyle, TWindow>
    {
        /// <summary>
        /// The window the theme is applied to.
        /// </summary>
        TWindow Window { get; set; }

        /// <summary>
        /// Style of the current theme.
        /// </summary>
        TStyle CurrentStyle { get; }
    }
}
