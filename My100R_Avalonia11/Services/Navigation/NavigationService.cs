/*
 * Passes a new ViewLocator to the base Avalonia navigation service and, in the constructor, calls
 * Configure once for each of the sixteen view model types listed, covering operations, cash
 * register, exchange, reports, the settings pages and help.
 */
using Infrastructure.Services.Navigation;
using My100R_Avalonia11.ViewModels;
using My100R_Avalonia11.ViewModels.Operations;
using My100R_Avalonia11.ViewModels.Settings;

namespace My100R_Avalonia11.Services.Navigation
{
	/// <summary>
	/// Represents navigation service
	/// </summary>
	public class NavigationService : BaseAvaloniaNavigationService
	{
		/// <summary>
		/// Inits <see cref="NavigationService"/>
		/// </summary>
		public NavigationService() : base(new ViewLocator())
		{
			// A view model type missing from this list gets no Configure call from this service,
			// so a new navigable view model needs its own line here.
			Configure<DeliveryViewModel>();
			Configure<RefundViewModel>();
			Configure<InventoryViewModel>();
			Configure<SaleViewModel>();
			Configure<TouchScreenViewModel>();
			Configure<InvoiceViewModel>();
			Configure<CashRegisterViewModel>();
			Configure<ExchangeViewModel>();
			Configure<ReportsViewModel>();
			Configure<SettingsViewModel>();
			Configure<CompanySettingsViewModel>();
			Configure<DeviceSettingsViewModel>();
			Configure<LicensingViewModel>();
			Configure<AdditionalSettingsViewModel>();
			Configure<DocumentAppearanceSettingsViewModel>();
			Configure<HelpViewModel>();
		}
	}
}
