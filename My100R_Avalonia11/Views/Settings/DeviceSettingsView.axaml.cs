/*
 * Code-behind for the device settings view: it loads the XAML, stores its named controls in
 * fields, and takes its view model from the Splat locator.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using AvaloniaControls11.Controls.Extensions;
using Infrastructure.Extensions;
using My100R_Avalonia11.ViewModels.Settings;
using Splat;
using AxisInfrastructure.ViewHelpers;
using Avalonia.Markup.Xaml;
using ReactiveUI;

namespace My100R_Avalonia11.Views.Settings;

public partial class DeviceSettingsView : UserControl
{
  internal UserControl PART_DeviceSettingsContainer;

  internal AxisComboBox PART_FiscalCOMPorts;

  internal AxisTextBox test;

  internal AxisComboBox PART_PrinterCOMPorts;

  internal AxisComboBox PART_POSTerminalCOMPorts;

  internal AxisComboBox PART_ScalesCOMPorts;

  internal AxisComboBox PART_ScannerCOMPorts;

  public SettingFields DeviceFieldsData { get; }

  public DeviceSettingsView()
  {
    DeviceFieldsData = new SettingFields();
    InitializeComponent();
    // The view model is assigned only after the XAML is loaded and the controls are found.
    this.DataContext = Locator.Current.GetRequiredService<DeviceSettingsViewModel>();
  }

  /// <summary>
  /// With loadXaml false, loading is skipped and controls are only looked up; FindControl yields
  /// null for any name not present.
  /// </summary>
  public void InitializeComponent(bool loadXaml = true)
  {
    if (loadXaml)
      AvaloniaXamlLoader.Load(this);
    PART_DeviceSettingsContainer = this.FindControl<UserControl>(nameof (PART_DeviceSettingsContainer));
    PART_FiscalCOMPorts = this.FindControl<AxisComboBox>(nameof (PART_FiscalCOMPorts));
    test = this.FindControl<AxisTextBox>(nameof (test));
    PART_PrinterCOMPorts = this.FindControl<AxisComboBox>(nameof (PART_PrinterCOMPorts));
    PART_POSTerminalCOMPorts = this.FindControl<AxisComboBox>(nameof (PART_POSTerminalCOMPorts));
    PART_ScalesCOMPorts = this.FindControl<AxisComboBox>(nameof (PART_ScalesCOMPorts));
    PART_ScannerCOMPorts = this.FindControl<AxisComboBox>(nameof (PART_ScannerCOMPorts));
  }
}
