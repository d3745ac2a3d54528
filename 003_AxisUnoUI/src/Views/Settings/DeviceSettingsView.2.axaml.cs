using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace AxisUnoUI.Views.Settings;

public partial class DeviceSettingsView : UserControl
{
    public DeviceSettingsView()
    {
        // Loads the AXAML layout; named controls are null until this runs.
        this.InitializeComponent();
    }
}
