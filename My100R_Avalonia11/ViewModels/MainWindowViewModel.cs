/*
 * Configures the application's main window view model. It resolves its services from Splat's
 * current locator, builds a main menu of ten operations, and names the welcome view shown by
 * default and the settings view model. Menu entries and the settings path refer to view models
 * only by full type name strings. The base class receives the menu list, the default view and the
 * settings path through the three overrides below.
 */
using AvaloniaControls11.Services.MainWindow;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels;
using Avalonia.Controls;
using Avalonia.Input;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Protective;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Infrastructure.Services.Navigation;
using My100R_Avalonia11.ViewModels.Operations;
using My100R_Avalonia11.Views;
using System.Collections.Generic;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Services.Models;
using BuildingBlocks.DTO.CompanyCheck;
using My100R_Avalonia11.ViewModels.Settings;

namespace My100R_Avalonia11.ViewModels
{
    public class MainWindowViewModel : AbstractMainWindowViewModel
    {
        /// <summary>
        /// Passed unchanged as the final base-constructor argument; nothing else in this class
        /// reads it.
        /// </summary>
        private const int _menuItemsSeries = 5;

        /// <summary>
        /// Lookups happen on each construction, in the base constructor's parameter order, with
        /// _menuItemsSeries appended last.
        /// </summary>
        public MainWindowViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<IConfigurationService>(), 
            Splat.Locator.Current.GetRequiredService<ITranslationService>(), 
            Splat.Locator.Current.GetRequiredService<IEventsAggregator>(), 
            Splat.Locator.Current.GetRequiredService<IAvaloniaNavigationService>(), 
            Splat.Locator.Current.GetRequiredService<IProtectiveService>(), 
            Splat.Locator.Current.GetRequiredService<INetworkService>(),
            Splat.Locator.Current.GetRequiredService<IDialogBoxService>(),
            Splat.Locator.Current.GetRequiredService<IMainWindowProvider>(),
            _menuItemsSeries)
        {
        }

        /// <summary>
        /// Initializes <see cref="List{T}"/> of <see cref="IMainMenuItem"/>.
        /// </summary>
        protected override List<IMainMenuItem> InitMenuItems()
        {
            // Each item takes a key string, an identifier string, the full type name of the view
            // model to open, a Ctrl shortcut running F1 to F10 in list order, an icon path and two
            // flags. The first four items pass false for both flags, the POS screen passes true
            // for both, and the remaining five pass true then false. FullName is non-null for
            // these concrete types, which is what the ! operator asserts.
            return new List<IMainMenuItem>
            {
                new MainMenuItemModel("strPurchase", "OperationOfDelivery", typeof(DeliveryViewModel).FullName!, Key.F1, KeyModifiers.Control, "/Assets/Icons/delivery.png", false, false),
                new MainMenuItemModel("strSale", "OperationOfSale", typeof(SaleViewModel).FullName!, Key.F2, KeyModifiers.Control, "/Assets/Icons/sale.png", false, false),
                new MainMenuItemModel("strRefund", "OperationOfRefund", typeof(RefundViewModel).FullName!, Key.F3, KeyModifiers.Control, "/Assets/Icons/refund.png", false, false),
                new MainMenuItemModel("strStockAudit", "OperationOfInventory", typeof(InventoryViewModel).FullName!, Key.F4, KeyModifiers.Control, "/Assets/Icons/inventory.png", false, false),
                new MainMenuItemModel("strPOSScreen", "OperationOfPOSScreen", typeof(TouchScreenViewModel).FullName!, Key.F5, KeyModifiers.Control, "/Assets/Icons/pos.png", true, true),
                new MainMenuItemModel("strInvoices", "OperationOfInvoicing", typeof(InvoiceViewModel).FullName!, Key.F6, KeyModifiers.Control, "/Assets/Icons/invoice.png", true, false),
                new MainMenuItemModel("strCashRegister", "CashRegister", typeof(CashRegisterViewModel).FullName!, Key.F7, KeyModifiers.Control, "/Assets/Icons/cashRegister.png", true, false),
                new MainMenuItemModel("strExchange", "OperationOfExchange", typeof(ExchangeViewModel).FullName!, Key.F8, KeyModifiers.Control, "/Assets/Icons/exchange.png", true, false),
                new MainMenuItemModel("strReports", "Reports", typeof(ReportsViewModel).FullName!, Key.F9, KeyModifiers.Control, "/Assets/Icons/reports.png", true, false),
                new MainMenuItemModel("strSettings", "Settings", typeof(SettingsViewModel).FullName!, Key.F10, KeyModifiers.Control, "/Assets/Icons/settings.png", true, false)
            };
        }

        /// <summary>
        /// Gets default <see cref="Control"/>.
        /// </summary>
        protected override Control InitDefaultView()
        {
            // A new WelcomeView is created on every call, so no view instance is shared between
            // calls.
            return new WelcomeView();
        }

        /// <summary>
        /// Gets settings view model full path.
        /// </summary>
        protected override string GetSettingsViewModelFullPath()
        {
            // Matches the type name given to the Settings menu item, so both routes point at the
            // same view model; changing one without the other would make them diverge.
            return typeof(SettingsViewModel).FullName!;
        }

    }
}
