using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace My100R_Avalonia11.Views.Settings
{
	public partial class DeviceSettingsView : UserControl
	{
		#region Constructor

		public DeviceSettingsView()
		{
			// Loads the paired XAML; without it the view stays empty.
			InitializeComponent();
		}

		#endregion

		private void InitializeComponent()
		{
			AvaloniaXamlLoader.Load(this);
		}
	}
}
