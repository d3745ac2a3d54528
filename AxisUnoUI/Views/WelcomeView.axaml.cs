using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace AxisUnoUI.Views;

public partial class WelcomeView : UserControl
{
    public WelcomeView()
    {
        // Loads WelcomeView.axaml, which holds the whole diagram and every text block.
        InitializeComponent();
    }

    /// <summary>
    /// Loads the layout of this control.
    /// </summary>
    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
