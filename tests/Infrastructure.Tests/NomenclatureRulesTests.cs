/*
 * Builds rule chains by hand and checks each stage's answer. A stage that refuses returns -1 and
 * raises an event. A chain that passes every rule ends in Reached, whose "reached" result proves
 * that the last rule handed on. Both event types land in one shared list, raised, in the order
 * they were raised. xUnit creates a new class instance for each test, so that list starts empty
 * every time. Deletion rules ignore their request and are called with null; the object they guard
 * is passed in their constructor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using DataBase.Repositories;
using Infrastructure.Enums;
using Infrastructure.Rules.Item;
using Infrastructure.Rules.ItemsGroup;
using Infrastructure.Rules.Partner;
using Infrastructure.Rules.PartnersGroup;
using Infrastructure.Services.ActivityObserver;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    /// <summary>The last stage of a test chain: it is reached only when every rule passed.</summary>
    public class Reached : AbstractStage
    {
        /// <summary>
        /// The string result can't be confused with the -1 that a refusing rule returns.
        /// </summary>
        public override Task<object> Invoke(object request) => Task.FromResult<object>("reached");
    }

    public class NomenclatureRulesTests
    {
        private readonly EventsAggregator events = new EventsAggregator();
        private readonly List<object> raised = new List<object>();

        public NomenclatureRulesTests()
        {
            // raised.Add is subscribed for both event types, so tests that mix them cast each
            // entry to the type they expect.
            events.AddCallBack<NomenclatureValidationErrorEventArgs>(raised.Add);
            events.AddCallBack<ProhibitedNomenclatureActivityEventArgs>(raised.Add);
        }

        /// <summary>
        /// The chain runs empty name, then duplicate name, then duplicate barcode. Each rule checks
        /// the item given at construction, and Invoke only starts the chain.
        /// </summary>
        private async Task<object> RunItemChain(TempDatabase db, IBaseItem item)
        {
            var translator = Doubles.Translator();
            var rules = new ItemNameIsNotEmpty(translator, events, item.Name);
            rules.SetNext(new ItemNameIsNotDuplicated(new ItemRepository(db.Options), translator, events, item))
                 .SetNext(new ItemBarcodeIsNotDuplicated(new ItemRepository(db.Options), translator, events, item))
                 .SetNext(new Reached());
            return await rules.Invoke(item);
        }

        [Fact]
        public async Task ItemChain_StopsEmptyOrDuplicatedNameAndBarcode_AndPassesAValidItem()
        {
            using var db = new TempDatabase();
            // The stored Milk with barcode "3800001" is what the duplicate name and duplicate
            // barcode cases below collide with.
            await new ItemRepository(db.Options).AddItemAsync(new Item { Name = "Milk", Barcode = "3800001", Code = "2", Measure = "pcs.", GroupId = 1, VATGroupId = 2 });

            // Each refused run stops at its first failing rule. An empty name gives ItemName, a
            // repeated "Milk" gives ItemName again, and "Bread" with the taken barcode gives
            // ItemBarcode, which is the list asserted below.
            Assert.Equal(-1, await RunItemChain(db, new Item { Name = "", Barcode = "1" }));
            Assert.Equal(-1, await RunItemChain(db, new Item { Name = "Milk", Barcode = "1" }));
            Assert.Equal(-1, await RunItemChain(db, new Item { Name = "Bread", Barcode = "3800001" }));
            Assert.Equal(new[] { EValidatedNomenclatureFields.ItemName, EValidatedNomenclatureFields.ItemName, EValidatedNomenclatureFields.ItemBarcode },
                         raised.ConvertAll(e => ((NomenclatureValidationErrorEventArgs)e).Field));

            Assert.Equal("reached", await RunItemChain(db, new Item { Name = "Bread", Barcode = "3800002" }));
        }

        [Theory]
        [InlineData("TaxNumber", "111", EValidatedNomenclatureFields.PartnerTaxNumber)]
        [InlineData("VATNumber", "BG111", EValidatedNomenclatureFields.PartnerVATNumber)]
        [InlineData("Email", "a@x.bg", EValidatedNomenclatureFields.PartnerEmail)]
        [InlineData("Phone", "0888", EValidatedNomenclatureFields.PartnerPhone)]
        public async Task PartnerChain_StopsADuplicatedField(string field, string takenValue, EValidatedNomenclatureFields expected)
        {
            using var db = new TempDatabase();
            var repository = new PartnerRepository(db.Options);
            await repository.AddPartnerAsync(new Partner { Name = "Alpha", TaxNumber = "111", VATNumber = "BG111", Email = "a@x.bg", Phone = "0888", GroupId = 1 });
            var partner = new Partner { Name = "Beta", TaxNumber = "222", VATNumber = "BG222", Email = "b@x.bg", Phone = "0999", GroupId = 1 };
            // Reflection overwrites one of Beta's four unique fields with Alpha's value, so each
            // InlineData row makes exactly one rule in the chain fail.
            typeof(Partner).GetProperty(field).SetValue(partner, takenValue);

            var translator = Doubles.Translator();
            var rules = new PartnerNameIsNotEmpty(translator, events, partner.Name);
            rules.SetNext(new PartnerNameIsNotDuplicated(repository, translator, events, partner))
                 .SetNext(new PartnerTaxNumberIsNotDuplicated(repository, translator, events, partner))
                 .SetNext(new PartnerVATNumberIsNotDuplicated(repository, translator, events, partner))
                 .SetNext(new PartnerEmailIsNotDuplicated(repository, translator, events, partner))
                 .SetNext(new PartnerPhoneIsNotDuplicated(repository, translator, events, partner))
                 .SetNext(new Reached());

            Assert.Equal(-1, await rules.Invoke(partner));
            // Assert.Single shows that the chain stopped at that one failing rule, with only one
            // event raised.
            Assert.Equal(expected, Assert.IsType<NomenclatureValidationErrorEventArgs>(Assert.Single(raised)).Field);
        }

        [Fact]
        public async Task BaseNomenclature_CanNotBeDeleted_OtherCan()
        {
            var translator = Doubles.Translator();
            var baseGroup = new ItemsGroup { Id = 1, Name = "Base group" };

            // Id 1 marks the base record for every nomenclature kind. Each refusal raises a
            // ProhibitedNomenclatureActivityEventArgs naming its kind, in the order asserted
            // below.
            Assert.Equal(-1, await new BaseItemCanNotBeDeleted(translator, events, new Item { Id = 1 }).Invoke(null));
            Assert.Equal(-1, await new BasePartnerCanNotBeDeleted(translator, events, new Partner { Id = 1 }).Invoke(null));
            Assert.Equal(-1, await new BaseItemsGroupCanNotBeDeleted(translator, events, baseGroup).Invoke(null));
            Assert.Equal(-1, await new BasePartnersGroupCanNotBeDeleted(translator, events, new PartnersGroup { Id = 1 }).Invoke(null));
            Assert.Equal(new[] { ENomenclatures.Item, ENomenclatures.Partners, ENomenclatures.ItemsGroup, ENomenclatures.PartnersGroup },
                         raised.ConvertAll(e => ((ProhibitedNomenclatureActivityEventArgs)e).Nomenclature));

            // The same rule with Id 2 raises nothing and passes control on to Reached.
            var deletable = new BaseItemCanNotBeDeleted(translator, events, new Item { Id = 2 });
            deletable.SetNext(new Reached());
            Assert.Equal("reached", await deletable.Invoke(null));
        }

        [Fact]
        public async Task ItemInUse_CanNotBeDeleted_AndItsGroupNeither()
        {
            var translator = Doubles.Translator();
            var item = new Item { Id = 7, Name = "Milk", Group = new ItemsGroup { Id = 5 } };
            // ActivityObserverService.Instance is one shared object for the whole process. The
            // finally block removes the item again, so no other test sees it as active even if the
            // assert throws.
            ActivityObserverService.Instance.AddNewActiveItem(item);
            try
            {
                Assert.Equal(-1, await new ActiveItemCanNotBeDeleted(translator, events, item).Invoke(null));
            }
            finally
            {
                // Once removed, the item is no longer active, so the next rule with the same item
                // passes to Reached.
                ActivityObserverService.Instance.RemoveActiveItem(item);
            }
            var freed = new ActiveItemCanNotBeDeleted(translator, events, item);
            freed.SetNext(new Reached());
            Assert.Equal("reached", await freed.Invoke(null));

            var operations = new List<IBaseOperationDetails> { new OperationDetails { Item = item } };
            // The group counts as active here because an operation line holds an item of group 5.
            // The partner check below refuses the customer's own group in the same way.
            Assert.Equal(-1, await new ItemsGroupIsNotActive(translator, events, operations, item.Group).Invoke(null));

            var customer = new Partner { Id = 3, Group = new PartnersGroup { Id = 4 } };
            Assert.Equal(-1, await new PartnersGroupIsNotActive(translator, events, customer, customer.Group).Invoke(null));
            Assert.Equal(ENomenclatures.PartnersGroup, ((ProhibitedNomenclatureActivityEventArgs)raised[^1]).Nomenclature);
        }
    }
}
