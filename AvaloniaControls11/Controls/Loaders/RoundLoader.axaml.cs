using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;

namespace AvaloniaControls11.Controls.Loaders
{
    public partial class RoundLoader : ContentControl
    {
        /// <summary>
        /// Defines the <see cref="LoaderColor"/> property.
        /// </summary>
        public static readonly StyledProperty<IBrush?> LoaderColorProperty =
            AvaloniaProperty.Register<RoundLoader, IBrush?>(nameof(LoaderColor), new SolidColorBrush(Color.FromUInt32(0xFF1B7E83)));

        public RoundLoader()
        {
            // Loads the paired markup, whose styles drive the dot animations.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the brush of the loader's dots.
        /// </summary>
        public IBrush? LoaderColor
        {
            get => GetValue(LoaderColorProperty);
            set => SetValue(LoaderColorProperty, value);
        }

        /// <summary>
        /// The markup is a Styles file (template and animations) without x:Class: it is loaded into
        /// this control's styles, so no application has to include it.
        /// </summary>
        private void InitializeComponent()
        {
            Styles.Add((IStyle)AvaloniaXamlLoader.Load(new Uri("avares://AvaloniaControls11/Controls/Loaders/RoundLoader.axaml")));
        }
    }
}
