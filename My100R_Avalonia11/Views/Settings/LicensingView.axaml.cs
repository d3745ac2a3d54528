/*
 * Shows the licensing settings screen by loading its XAML and taking its view model from the Splat
 * service locator.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;
using My100R_Avalonia11.ViewModels.Settings;
using AxisInfrastructure.ViewHelpers;
using Infrastructure.Extensions;
using Splat;

namespace My100R_Avalonia11.Views.Settings;

public partial class LicensingView : UserControl
{
    public LicensingView()
    {
        // Assigned before the XAML loads, so the property already holds an instance while the
        // markup is built.
        ActivationFieldsData = new SettingFields();
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<LicensingViewModel>();
    }

    public SettingFields ActivationFieldsData { get; }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
