using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Styling;
using BuildingBlocks.Services.Themes;

namespace Infrastructure.Services.Themes
{
    /// <summary>
    /// Themes of the main window: a derived service lists the style of each theme in
    /// <see cref="InitThemes"/>; the first one listed is applied to the window it is given.
    /// </summary>
    /// <typeparam name="T">Themes.</typeparam>
    public abstract class AbstractAvaloniaThemeService<T> : IThemeService<T, IStyle, Window>
    {
        /// <summary>
        /// Style of each theme.
        /// </summary>
        protected readonly Dictionary<T, IStyle> styles = new Dictionary<T, IStyle>();

        private Window window;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractAvaloniaThemeService{T}"/> class.
        /// </summary>
        protected AbstractAvaloniaThemeService()
        {
            InitThemes();
            CurrentStyle = styles.Values.FirstOrDefault();
        }

        /// <summary>
        /// The window the theme is applied to; the current style is added to its styles once.
        /// </summary>
        public Window Window
        {
            get => window;
            set
            {
                window = value;
                if (window is not null && CurrentStyle is not null && !window.Styles.Contains(CurrentStyle))
                {
                    window.Styles.Add(CurrentStyle);
                }
            }
        }

        /// <inheritdoc/>
        public IStyle CurrentStyle { get; private set; }

        /// <summary>
        /// Lists the style of each theme in <see cref="styles"/>.
        /// </summary>
        protected abstract void InitThemes();
    }
}
