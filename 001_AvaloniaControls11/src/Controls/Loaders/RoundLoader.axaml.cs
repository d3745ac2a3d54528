using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace AvaloniaControls11.Controls.Loaders
{
    public partial class RoundLoader : ContentControl
    {
        public RoundLoader()
        {
            // Loads the paired markup, whose styles drive the dot animations.
            InitializeComponent();
        }
    }
}
