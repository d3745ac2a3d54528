/*
 * Code-behind of the licensing control: it creates the activation field-requirement data before
 * the XAML layout loads, then sets the licensing view model from the Splat locator as the data
 * context.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AxisUnoUI.ViewModels.Settings;
using AxisInfrastructure.ViewHelpers;
using Infrastructure.Extensions;
using Splat;

namespace AxisUnoUI.Views.Settings;

public partial class LicensingView : UserControl
{
    public LicensingView()
    {
        ActivationFieldsData = new SettingFields();
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<LicensingViewModel>();
    }

    public SettingFields ActivationFieldsData { get; }

    /// <summary>
    /// Loads the layout of this control.
    /// </summary>
    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
