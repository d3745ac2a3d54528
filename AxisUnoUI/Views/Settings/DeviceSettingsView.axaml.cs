/*
 * Code-behind for a settings view: the constructor builds the field data, loads the markup, caches
 * the named port combo boxes and text box, then takes its view model from the Splat locator.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Extensions;
using AxisInfrastructure.ViewHelpers;
using AxisUnoUI.ViewModels.Settings;
using Infrastructure.Extensions;
using Splat;

namespace AxisUnoUI.Views.Settings
{
    public partial class DeviceSettingsView : UserControl
    {
        internal UserControl PART_DeviceSettingsContainer;
        internal AxisComboBox PART_FiscalCOMPorts;
        internal AxisTextBox test;
        internal AxisComboBox PART_PrinterCOMPorts;
        internal AxisComboBox PART_POSTerminalCOMPorts;
        internal AxisComboBox PART_ScalesCOMPorts;
        internal AxisComboBox PART_ScannerCOMPorts;

        public DeviceSettingsView()
        {
            DeviceFieldsData = new SettingFields();
            InitializeComponent();

            DataContext = Locator.Current.GetRequiredService<DeviceSettingsViewModel>();
        }

        public SettingFields DeviceFieldsData { get; }

        /// <summary>
        /// With loadXaml false the markup isn't loaded, so the lookups only find controls already
        /// present; FindControl returns null for any name missing from the tree.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            PART_DeviceSettingsContainer = this.FindControl<UserControl>(nameof(PART_DeviceSettingsContainer));
            PART_FiscalCOMPorts = this.FindControl<AxisComboBox>(nameof(PART_FiscalCOMPorts));
            test = this.FindControl<AxisTextBox>(nameof(test));
            PART_PrinterCOMPorts = this.FindControl<AxisComboBox>(nameof(PART_PrinterCOMPorts));
            PART_POSTerminalCOMPorts = this.FindControl<AxisComboBox>(nameof(PART_POSTerminalCOMPorts));
            PART_ScalesCOMPorts = this.FindControl<AxisComboBox>(nameof(PART_ScalesCOMPorts));
            PART_ScannerCOMPorts = this.FindControl<AxisComboBox>(nameof(PART_ScannerCOMPorts));
        }
    }
}
