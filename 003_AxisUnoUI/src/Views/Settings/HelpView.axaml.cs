using Avalonia.Controls;
using Infrastructure.Extensions;
using Splat;
using AxisUnoUI.ViewModels.Settings;

namespace AxisUnoUI.Views.Settings;

public partial class HelpView : UserControl
{
    public HelpView()
    {
        InitializeComponent();
        // The XAML's Helps, Title, Items, KeyDescription and HotKey bindings resolve against this
        // model.
        DataContext = Locator.Current.GetRequiredService<HelpViewModel>();
    }
}
