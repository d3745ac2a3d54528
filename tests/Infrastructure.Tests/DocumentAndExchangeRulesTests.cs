/*
 * Drives two chains of validation rules linked with SetNext and ending in Reached. The messages
 * the rules publish are recorded through a shared EventsAggregator. Invoke gives -1 when a rule
 * refuses and "reached" when every rule passes. Each refused run here adds exactly one message, so
 * the message list shows which rule stopped each run. The document chain checks the date, the
 * number format and duplicates against a temporary database; the export chain checks the period
 * and the shop settings, and stops runs only for EExchanges.NAP.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Settings;
using DataBase;
using DataBase.Entities;
using DataBase.Repositories;
using Infrastructure.Rules.Document;
using Infrastructure.Rules.Exchange;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using Telbebex.ExchangeDataService.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    public class DocumentAndExchangeRulesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own aggregator and
        /// message list. Messages from both event types land in the list in the order they are
        /// raised.
        /// </summary>
        private readonly EventsAggregator events = new EventsAggregator();
        private readonly List<string> messages = new List<string>();

        public DocumentAndExchangeRulesTests()
        {
            events.AddCallBack<DocumentValidationErrorEventArgs>(e => messages.Add(e.Message));
            events.AddCallBack<InvalidExportDataEventArgs>(e => messages.Add(e.Message));
        }

        [Fact]
        public async Task DocumentRules_StopAnEarlierDateABadNumberAndADuplicatedNumber()
        {
            using var db = new TempDatabase();
            using (var context = new DatabaseContext(db.Options))
            {
                // Seeds an invoice numbered 0000000005 so that the duplicate rule has a number to
                // find.
                context.Documents.Add(new Document { DocumentType = EDocumentTypes.Invoice, DocumentNumber = "0000000005", OperationHeader = new OperationHeader() });
                context.SaveChanges();
            }
            var translator = Doubles.Translator();
            var documents = new DocumentsRepository(db.Options);
            DateTime operation = new DateTime(2024, 3, 10, 17, 0, 0);

            // Builds a fresh chain per call. SetNext returns the rule it was given, so the calls
            // append in order: date, number format, duplicate, then Reached.
            async Task<object> Run(DateTime date, string number)
            {
                var rules = new DocumentDateIsValid(operation, date, EDocumentTypes.Invoice, translator, events);
                rules.SetNext(new DocumentNumberIsValid(translator, events, number, EDocumentTypes.Invoice))
                     .SetNext(new DocumentNumberIsNotDuplicated(documents, translator, events, number, EDocumentTypes.Invoice))
                     .SetNext(new Reached());
                return await rules.Invoke(true);
            }

            // Each failing run stops at its first refusing rule. The four runs use a date one day
            // before the operation, the number "0", a number with a letter, and the seeded number.
            Assert.Equal(-1, await Run(operation.AddDays(-1), "0000000006"));
            Assert.Equal(-1, await Run(operation, "0"));
            Assert.Equal(-1, await Run(operation, "12a"));
            Assert.Equal(-1, await Run(operation, "0000000005"));
            Assert.Equal(new[] { "msgErrorDocDataAfterOperation", "msgInvalidDocumentNumber", "msgInvalidDocumentNumber", "msgErrorDuplicateDocumentNumber" }, messages);

            // 09:00 on the operation's day passes although the operation is at 17:00, so the date
            // rule compares calendar days.
            Assert.Equal("reached", await Run(operation.Date.AddHours(9), "0000000006"));
        }

        private async Task<object> RunExportRules(EExchanges exchange, DateTime from, DateTime to, ISettingsService settings)
        {
            var translator = Doubles.Translator();
            // The period rule comes first, so a bad period is reported even when the settings are
            // complete.
            var rules = new FullMonthForNAP(translator, events, exchange, from, to);
            rules.SetNext(new TaxNumberIsNotEmpty(settings, translator, events, exchange))
                 .SetNext(new ShopTypeIsChosen(settings, translator, events, exchange))
                 .SetNext(new ShopNumberIsNotEmpty(settings, translator, events, exchange))
                 .SetNext(new DomainNameIsNotEmpty(settings, translator, events, exchange))
                 .SetNext(new ExportDataOnlySince2020Year(events, translator, exchange, from))
                 .SetNext(new Reached());
            return await rules.Invoke(new object());
        }

        /// <summary>
        /// Fills the four shop settings the export chain reads, with only the tax number varying.
        /// </summary>
        private static ISettingsService ShopSettings(string taxNumber) => Doubles.Settings(new Dictionary<ESettingKeys, ISettingsElement>
        {
            [ESettingKeys.COMPANY_TAXNUMBER] = new SettingValue(taxNumber),
            [ESettingKeys.OnlineShopType] = new SettingValue("1"),
            [ESettingKeys.OnlineShopNumber] = new SettingValue("RF0001"),
            [ESettingKeys.OnlineShopDomainName] = new SettingValue("shop.bg"),
        });

        [Fact]
        public async Task NAPExport_NeedsOneMonthSince2020AndTheShopData()
        {
            ISettingsService complete = ShopSettings("123456789");

            // Each run uses a different input: an end before the start, a half month, a full month
            // before 2020, and an empty tax number. The first two fail as not one full month, the
            // third on the year rule, and the fourth on the tax rule.
            Assert.Equal(-1, await RunExportRules(EExchanges.NAP, new DateTime(2024, 3, 15), new DateTime(2024, 2, 10), complete));
            Assert.Equal(-1, await RunExportRules(EExchanges.NAP, new DateTime(2024, 3, 1), new DateTime(2024, 3, 15), complete));
            Assert.Equal(-1, await RunExportRules(EExchanges.NAP, new DateTime(2019, 5, 1), new DateTime(2019, 5, 31), complete));
            Assert.Equal(-1, await RunExportRules(EExchanges.NAP, new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), ShopSettings("")));
            Assert.Equal(new[] { "msgSelectOneFullMonth", "msgSelectOneFullMonth", "msgIsSupportedOnlyFrom2020", "msgTaxNumberHasNotBeenSpecified" }, messages);

            Assert.Equal("reached", await RunExportRules(EExchanges.NAP, new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), complete));
            // For EExchanges.Telbebex, an inverted pre-2020 period with an empty tax number still
            // reaches the end, so these rules refuse only NAP exports.
            Assert.Equal("reached", await RunExportRules(EExchanges.Telbebex, new DateTime(2019, 3, 15), new DateTime(2019, 2, 10), ShopSettings("")));
        }
    }
}
