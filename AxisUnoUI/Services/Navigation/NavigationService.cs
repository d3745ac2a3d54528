/*
 * Registers each screen view model type with the navigation base class. The base class is given a
 * ViewLocator, which finds a view model's view by replacing ViewModel with View in the type's full
 * name.
 */
using AxisUnoUI.ViewModels;
using AxisUnoUI.ViewModels.Settings;
using Infrastructure.Services.Navigation;

namespace AxisUnoUI.Services.Navigation
{
    /// <summary>
    /// Represents navigation service: the screens of this program.
    /// </summary>
    public class NavigationService : BaseAvaloniaNavigationService
    {
        /// <summary>
        /// Inits <see cref="NavigationService"/>
        /// </summary>
        public NavigationService() : base(new ViewLocator())
        {
            Configure<InvoiceViewModel>();
            Configure<ProformInvoiceViewModel>();
            Configure<DebitNoteViewModel>();
            Configure<CreditNoteViewModel>();
            Configure<SaleViewModel>();
            Configure<CashRegisterViewModel>();
            Configure<ExchangeViewModel>();
            Configure<SettingsViewModel>();
            // The types from here to the end of the list have no main-menu entry. The menu lists
            // only the four documents, the sale, the cash register, the exchange and the settings.
            Configure<CompanySettingsViewModel>();
            Configure<DeviceSettingsViewModel>();
            Configure<LicensingViewModel>();
            Configure<AdditionalSettingsViewModel>();
            Configure<DocumentAppearanceSettingsViewModel>();
            Configure<HelpViewModel>();
        }
    }
}
