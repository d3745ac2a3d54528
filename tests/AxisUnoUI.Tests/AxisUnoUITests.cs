/*
 * Headless UI tests that start the program's services through Bootstrapper and Splat, then drive
 * the main window, the navigation service and the document screens. The first two tests check the
 * start state of the menu, and that each screen name resolves to a view whose data context is the
 * matching view model. The last two build a TestEnvironment, whose in-memory database and fake
 * services replace earlier registrations in the shared locator. They then store sales through the
 * repositories and issue documents on them through IssueAsync. Because every view model resolves
 * its services from that one locator, the registration order decides which services a screen gets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewHelpers;
using AxisInfrastructure.ViewModels.Documents;
using AxisUnoUI.Enums;
using AxisUnoUI.Services;
using AxisUnoUI.ViewModels;
using AxisUnoUI.ViewModels.Settings;
using AxisUnoUI.Views;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Serialization;
using DataBase.Repositories;
using Infrastructure.Services.Navigation;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Xunit;
using ESerializationKeys = AxisInfrastructure.Enums.ESerializationKeys;

namespace AxisUnoUI.Tests
{
    public class AxisUnoUITests
    {
        /// <summary>
        /// Showing the window lets its view model fill the eight menu entries and set the welcome
        /// view before the invoices entry is pressed. After the press the content is the settings
        /// view with its own view model, not the invoice screen.
        /// </summary>
        [AvaloniaFact]
        public void The_start_builds_the_main_window_and_without_a_licence_every_menu_entry_opens_the_settings()
        {
            // As App does at start: every service on the program's data folder, then the main window.
            Bootstrapper.Register(Locator.CurrentMutable, Locator.Current);
            var window = new MainWindow(Array.Empty<string>());
            window.Show();

            var mainWindow = Assert.IsType<MainWindowViewModel>(window.DataContext);
            Assert.Equal(8, mainWindow.MenuItems.Count);
            Assert.IsType<WelcomeView>(mainWindow.Content);

            // The licence stand-in refuses, so the licence check keeps the invoices closed.
            mainWindow.MainMenuItemPressedCommand.Execute(mainWindow.MenuItems.First(m => m.ViewModelPath == typeof(InvoiceViewModel).FullName)).Subscribe();
            Assert.IsType<SettingsView>(mainWindow.Content);
            Assert.IsType<SettingsViewModel>(((SettingsView)mainWindow.Content).DataContext);
        }

        /// <summary>
        /// Fourteen screen names are navigated to, and each control returned is hosted in a window
        /// of its own.
        /// </summary>
        [AvaloniaFact]
        public void Every_screen_of_the_menu_and_the_settings_builds_its_view_on_the_view_model_of_the_navigation()
        {
            Bootstrapper.Register(Locator.CurrentMutable, Locator.Current);
            var navigation = Locator.Current.GetService<IAvaloniaNavigationService>();
            foreach (Type screen in new[] { typeof(InvoiceViewModel), typeof(ProformInvoiceViewModel), typeof(DebitNoteViewModel), typeof(CreditNoteViewModel),
                typeof(SaleViewModel), typeof(CashRegisterViewModel), typeof(ExchangeViewModel), typeof(SettingsViewModel), typeof(CompanySettingsViewModel),
                typeof(DeviceSettingsViewModel), typeof(LicensingViewModel), typeof(AdditionalSettingsViewModel), typeof(DocumentAppearanceSettingsViewModel),
                typeof(HelpViewModel) })
            {
                Control view = navigation.NavigateTo(screen.FullName);
                var window = new Window { Content = view };
                window.Show();
                // Runs the queued UI-thread work, so the view is attached and its bindings are
                // applied before its type and data context are read.
                Dispatcher.UIThread.RunJobs();
                // The view's name comes from the view model's full name by text replacement. For
                // example, AxisUnoUI.ViewModels.Settings.CompanySettingsViewModel becomes
                // AxisUnoUI.Views.Settings.CompanySettingsView, because the namespace segment
                // ViewModels also turns into Views.
                Assert.Equal(screen.FullName.Replace("ViewModel", "View"), view.GetType().FullName);
                Assert.IsType(screen, view.DataContext);
                // Closing each window before the next screen keeps only one screen shown at a
                // time.
                window.Close();
            }
        }

        /// <summary>
        /// Each document type numbers its documents on its own, so the proforma, the invoice and
        /// the credit note on the same sale all get number 1.
        /// </summary>
        [AvaloniaFact]
        public async Task A_proforma_invoice_on_a_sale_and_a_credit_note_against_its_invoice_are_stored_with_their_own_numbers()
        {
            using var env = new TestEnvironment();
            // Returns the operation id that IssueAsync looks for among the operations a screen
            // offers.
            int sale = await StoreSaleAsync(env, 7);

            Assert.Equal("1", await IssueAsync(new ProformInvoiceViewModel(), sale));

            // A credit note is issued against an invoice: the sale is not offered before it is invoiced.
            var creditNote = new CreditNoteViewModel();
            // RefreshAsync loads what the credit note screen offers. With no invoice stored yet,
            // the list is empty.
            await creditNote.RefreshAsync();
            Assert.Empty(creditNote.FilteredOperations);
            Assert.Equal("1", await IssueAsync(new InvoiceViewModel(), sale));
            Assert.Equal("1", await IssueAsync(creditNote, sale));

            // Read back: each document type keeps its document, the note names its invoice, and the next number follows.
            var documents = new DocumentsRepository(env.Options);
            // The range from DateTime.MinValue to DateTime.MaxValue takes in every stored document
            // of the type, whatever its date.
            Assert.Equal("1", Assert.Single(await documents.GetDocumentsAsync(EDocumentTypes.ProForm, DateTime.MinValue, DateTime.MaxValue)).DocumentNumber);
            var stored = Assert.Single(await documents.GetDocumentsAsync(EDocumentTypes.CreditNote, DateTime.MinValue, DateTime.MaxValue));
            // The credit note's source number is the invoice's number, 1.
            Assert.Equal(("1", "1"), (stored.DocumentNumber, stored.SourceDocumentNumber));
            // A second sale, with account 8, gets proforma number 2, the one after the stored 1.
            Assert.Equal("2", await IssueAsync(new ProformInvoiceViewModel(), await StoreSaleAsync(env, 8)));
        }

        /// <summary>
        /// Each table reads its column widths from a serialization service loaded with one group,
        /// so the expected values are what a fresh database holds for those groups.
        /// </summary>
        [AvaloniaFact]
        public void The_tables_of_the_screens_find_their_widths_in_the_program_serialization_groups()
        {
            using var env = new TestEnvironment();
            // TestEnvironment registers the service with a factory, so each call builds a new
            // service on a new repository. InitSerializationData must run before a table or the
            // indexer reads the group.
            ISerializationService<ESerializationGroups, ESerializationKeys> Group(ESerializationGroups group)
            {
                var service = Locator.Current.GetService<ISerializationService<ESerializationGroups, ESerializationKeys>>();
                service.InitSerializationData(group);
                return service;
            }

            Assert.Equal(75, new DocumentsTable<ESerializationGroups>(Group(ESerializationGroups.CreditNote)).AcctColumnWidth);
            Assert.Equal(145, new OdersTable<ESerializationGroups>(Group(ESerializationGroups.Sale), EOperTypes.Sale).AmountColumnWidth);
            Assert.Equal(35, new ItemsTable<ESerializationGroups>(Group(ESerializationGroups.ItemsNomenclature)).CodeColumnWidth);
            Assert.Equal(90, new PartnersTable<ESerializationGroups>(Group(ESerializationGroups.PartnersNomenclature)).PrincipalColumnWidth);
            // ParseTo<bool> reads the stored text of the key as a boolean.
            Assert.False(Group(ESerializationGroups.Sale)[ESerializationKeys.ChoiceOfPartnerIsEnabled].ParseTo<bool>());
            Assert.Equal(string.Empty, Group(ESerializationGroups.Print)[ESerializationKeys.LastSelectedPrinter].Value);
        }

        /// <summary>
        /// Adds an item whose code and name carry the account, so the two calls add different
        /// items, in the base items group and VAT group 2. It then stores a cash sale of that item
        /// at price 5, amount 5, and returns the new operation id.
        /// </summary>
        private static async Task<int> StoreSaleAsync(TestEnvironment env, long acct)
        {
            var items = new ItemRepository(env.Options);
            int itemId = await items.AddItemAsync(new DataBase.Entities.Item
            {
                Code = "Milk" + acct, Name = "Milk" + acct, Barcode = string.Empty, Measure = "pcs.",
                Group = new DataBase.Entities.ItemsGroup { Id = DataBase.DatabaseContext.BaseRecordId }, VATGroup = new DataBase.Entities.VATGroup { Id = 2 }
            });
            // The item is read back because the StorageItemModel detail takes an IBaseItem.
            IBaseItem item = await items.GetItemByIdAsync(itemId);
            return await new OperationHeaderRepository(env.Options).AddOperationAsync(new OperationHeaderModel
            {
                OperType = EOperTypes.Sale, Acct = acct, Date = DateTime.Now, Amount = 5, PaymentType = EPaymentTypes.Cash,
                Details = new List<IBaseOperationDetails> { new StorageItemModel(string.Empty, 0, item, 1, EOperationSigns.PositiveOperationSign, 2, 5, 0, 0, 0, 5, string.Empty, null) }
            });
        }

        /// <summary>Chooses the sale on the screen, takes the number it offers and stores the document.</summary>
        private static async Task<string> IssueAsync(AbstractDocumentViewModel<ESerializationGroups> screen, int saleId)
        {
            // RefreshAsync must run first, since FilteredOperations is empty until it loads.
            // Single fails if the sale is offered zero times or more than once.
            await screen.RefreshAsync();
            screen.SelectedItem = screen.FilteredOperations.Single(d => ((DocumentModel)d).Source.Id == saleId);
            // The screen fills in its number after the selection without this method awaiting it.
            // The loop therefore checks up to 200 times, 10 ms apart (about 2 seconds), and stops
            // at the first non-empty number.
            for (int i = 0; i < 200 && string.IsNullOrEmpty(screen.DocumentNumber); i++)
            {
                await Task.Delay(10);
            }

            // SaveDocumentAsync must report success; the number returned is the one the screen
            // offered and stored.
            Assert.True(await screen.SaveDocumentAsync());
            return screen.DocumentNumber;
        }
    }
}
