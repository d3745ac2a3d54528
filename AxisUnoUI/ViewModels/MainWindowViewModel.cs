using AvaloniaControls11.Services.MainWindow;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels;
using AxisUnoUI.Views;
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
using System.Collections.Generic;

namespace AxisUnoUI.ViewModels
{
    /// <summary>
    /// Main window: supplies the menu entries (the documents, the sale, the cash register, the exchange and the
    /// settings), the default view and the settings view model name to the base class.
    /// </summary>
    public class MainWindowViewModel : AbstractMainWindowViewModel
    {
        /// <summary>
        /// How many screens of one menu entry may be open at a time.
        /// </summary>
        private const int _menuItemsSeries = 5;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel"/> class.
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
        /// Initializes <see cref="List{T}"/> of <see cref="IMainMenuItem"/>: Ctrl + F1…F8 in list order.
        /// </summary>
        protected override List<IMainMenuItem> InitMenuItems()
        {
            return new List<IMainMenuItem>
            {
                new MainMenuItemModel("strInvoices", "OperationOfInvoicing", typeof(InvoiceViewModel).FullName!, Key.F1, KeyModifiers.Control, "/Assets/Icons/invoice.png", true, false),
                new MainMenuItemModel("strProformInvoices", "OperationOfInvoicing", typeof(ProformInvoiceViewModel).FullName!, Key.F2, KeyModifiers.Control, "/Assets/Icons/proform.png", true, false),
                new MainMenuItemModel("strDebitNotes", "OperationOfInvoicing", typeof(DebitNoteViewModel).FullName!, Key.F3, KeyModifiers.Control, "/Assets/Icons/debitNote.png", true, false),
                new MainMenuItemModel("strCreditNotes", "OperationOfInvoicing", typeof(CreditNoteViewModel).FullName!, Key.F4, KeyModifiers.Control, "/Assets/Icons/creditNote.png", true, false),
                new MainMenuItemModel("strSale", "OperationOfSale", typeof(SaleViewModel).FullName!, Key.F5, KeyModifiers.Control, "/Assets/Icons/sale.png", false, false),
                new MainMenuItemModel("strCashRegister", "CashRegister", typeof(CashRegisterViewModel).FullName!, Key.F6, KeyModifiers.Control, "/Assets/Icons/cashRegister.png", true, false),
                new MainMenuItemModel("strExchange", "OperationOfExchange", typeof(ExchangeViewModel).FullName!, Key.F7, KeyModifiers.Control, "/Assets/Icons/exchange.png", true, false),
                new MainMenuItemModel("strSettings", "Settings", typeof(SettingsViewModel).FullName!, Key.F8, KeyModifiers.Control, "/Assets/Icons/settings.png", true, false)
            };
        }

        /// <summary>
        /// Gets the welcome page, shown while no screen is open.
        /// </summary>
        protected override Control InitDefaultView()
        {
            return new WelcomeView();
        }

        /// <summary>
        /// Gets settings view model full path.
        /// </summary>
        protected override string GetSettingsViewModelFullPath()
        {
            return typeof(SettingsViewModel).FullName!;
        }
    }
}
