using Avalonia.Controls;

namespace AxisUnoUI.Views;

public partial class WelcomeView : UserControl
{
    public WelcomeView()
    {
        // Loads WelcomeView.axaml, which holds the whole diagram and every text block.
        InitializeComponent();
    }
}
