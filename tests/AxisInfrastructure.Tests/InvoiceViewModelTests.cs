/*
 * Tests that the invoice screen's view model numbers invoices for stored sales and refuses a
 * number that is already used or empty. StoreSaleAsync writes a cash sale straight through the
 * operations repository. SelectAsync picks that sale in the view model and waits for the offered
 * number. Each test then saves through the view model, and the first test reads the result back
 * through a newly built view model over the same environment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels.Documents;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.Printing;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AxisInfrastructure.Tests
{
    public class InvoiceViewModelTests
    {
        /// <summary>
        /// A concrete subclass of the abstract invoice view model. Its document and print services
        /// answer null to every call, so saving and numbering run only on the environment's
        /// repositories.
        /// </summary>
        private class InvoiceViewModel : AbstractInvoiceViewModel<EGroups>
        {
            public InvoiceViewModel(TestEnvironment env)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events, env.Serialization, EGroups.Invoice, env.Operations,
                      env.Documents, Fake<IDocumentService>.Create((m, a) => null), Fake<IPrintService>.Create((m, a) => null), env.DialogBox,
                      env.Serialization, EGroups.Print)
            {
            }
        }

        /// <summary>
        /// Adds an item with stock 10 (the name gets the account appended, so each call makes a
        /// distinct item). Then it stores a one-line cash sale of one unit with amount 5 and
        /// returns the new operation's id.
        /// </summary>
        private static async Task<int> StoreSaleAsync(TestEnvironment env, long acct)
        {
            IBaseItem item = await env.Items.GetItemByIdAsync(await env.AddItemWithStockAsync("Milk" + acct, string.Empty, 10, 2));
            return await env.Operations.AddOperationAsync(new OperationHeaderModel
            {
                OperType = EOperTypes.Sale, Acct = acct, Date = DateTime.Now, Amount = 5, PaymentType = EPaymentTypes.Cash,
                Details = new List<IBaseOperationDetails> { new StorageItemModel(string.Empty, 0, item, 1, EOperationSigns.PositiveOperationSign, 2, 5, 0, 0, 0, 5, string.Empty, null) }
            });
        }

        private static async Task SelectAsync(InvoiceViewModel invoices, int operationId)
        {
            // Single throws if the sale is missing from the filtered list or appears more than
            // once.
            invoices.SelectedItem = invoices.FilteredOperations.Single(d => ((DocumentModel)d).Source.Id == operationId);
            // The offered number is filled in after the selection, so this polls up to 200 × 10 ms
            // (about 2 s). It then returns anyway, and the caller's assertions report a number
            // that never came.
            for (int i = 0; i < 200 && string.IsNullOrEmpty(invoices.DocumentNumber); i++)
            {
                await Task.Delay(10);
            }
        }

        [Fact]
        public async Task An_invoice_on_a_stored_sale_takes_the_next_number_and_a_used_number_is_refused()
        {
            using var env = new TestEnvironment();
            int firstSale = await StoreSaleAsync(env, 1);
            var invoices = new InvoiceViewModel(env);
            await invoices.RefreshAsync();

            await SelectAsync(invoices, firstSale);
            // A sale with no invoice yet has no document and is offered number "1".
            Assert.False(invoices.DocumentExist);
            Assert.Equal("1", invoices.DocumentNumber);
            Assert.True(await invoices.SaveDocumentAsync());

            // Read again, the sale carries its invoice.
            int secondSale = await StoreSaleAsync(env, 2);
            // A new view model reads everything again from the repository, so the issued state
            // checked below comes from storage.
            invoices = new InvoiceViewModel(env);
            await invoices.RefreshAsync();
            var issued = invoices.FilteredOperations.Single(d => ((DocumentModel)d).Source.Id == firstSale);
            Assert.True(issued.IsDocumentIssued);
            Assert.Equal("1", issued.DocumentNumber);

            // The next sale is offered number 2; number 1 is refused as a duplicate.
            await SelectAsync(invoices, secondSale);
            Assert.Equal("2", invoices.DocumentNumber);
            // Forcing the number already given to the first sale must fail the save. The duplicate
            // message shows through the dialog box, which env.Dialogs records, and the second sale
            // stays unissued.
            invoices.DocumentNumber = "1";
            Assert.False(await invoices.SaveDocumentAsync());
            Assert.Contains(env.Translation.LocalizeInterface("msgErrorDuplicateDocumentNumber"), env.Dialogs);
            Assert.False(invoices.FilteredOperations.Single(d => ((DocumentModel)d).Source.Id == secondSale).IsDocumentIssued);
        }

        [Fact]
        public async Task A_refused_number_is_told_once_while_another_invoice_screen_is_open()
        {
            using var env = new TestEnvironment();
            int sale = await StoreSaleAsync(env, 1);
            var invoices = new InvoiceViewModel(env);
            // A second view model on the same environment is built and dropped. The single-message
            // assertion below then shows that only the screen being saved reports the refusal.
            _ = new InvoiceViewModel(env);
            await invoices.RefreshAsync();
            await SelectAsync(invoices, sale);

            // An empty number fails the save with the invalid-number message, recorded exactly
            // once.
            invoices.DocumentNumber = string.Empty;
            Assert.False(await invoices.SaveDocumentAsync());
            Assert.Single(env.Dialogs, env.Translation.LocalizeInterface("msgInvalidDocumentNumber"));
        }
    }
}
