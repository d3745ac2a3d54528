/*
 * Checks that ModelsService saves a valid item and refuses an invalid one. Each refusal is
 * reported as a NomenclatureValidationErrorEventArgs on the EventsAggregator that every test
 * builds itself. The service runs over repositories on a TempDatabase, and every test disposes
 * that database at the end. The test collects each raised field in a list, so it can check both
 * which rule fired and in what order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DataBase.Entities;
using DataBase.Repositories;
using Infrastructure.Enums;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.Models;
using Xunit;

namespace Infrastructure.Tests
{
    public class ModelsServiceTests
    {
        /// <summary>
        /// Every repository gets the same db.Options, so whatever the service writes can be read
        /// back through a new ItemRepository on that database.
        /// </summary>
        private static ModelsService Create(TempDatabase db, EventsAggregator events) =>
            new ModelsService(new OperationHeaderRepository(db.Options), new ItemRepository(db.Options), new ItemsGroupRepository(db.Options),
                new VATsRepository(db.Options), new PartnerRepository(db.Options), new PartnersGroupRepository(db.Options),
                new PaymentTypesRepository(db.Options), Doubles.Translator(), null, events);

        /// <summary>
        /// Every call gives the same barcode, so a second saved Milk always collides with the first
        /// one whatever its name is.
        /// </summary>
        private static Item Milk(string name) => new Item
        {
            Name = name, Barcode = "4006381333931", Measure = "l",
            Group = new ItemsGroup { Id = 1, Name = "Base group" }, VATGroup = new VATGroup("ДДС Б", "Б", 20M) { Id = 2 }
        };

        [Fact]
        public async Task ItemIsSavedAndADuplicatedBarcodeIsRefused()
        {
            using var db = new TempDatabase();
            var events = new EventsAggregator();
            var errors = new List<EValidatedNomenclatureFields>();
            events.AddCallBack<NomenclatureValidationErrorEventArgs>(e => errors.Add(e.Field));
            ModelsService models = Create(db, events);

            Assert.True(await models.SaveItemAsync(Milk("Milk")));
            Assert.Equal("Milk", (await new ItemRepository(db.Options).GetItemByBarcodeAsync("4006381333931")).Name);
            Assert.Empty(errors);

            // The second item has a different name but the same barcode. Only ItemBarcode is
            // raised, and the lookup by "Fresh milk" finding nothing shows that the refused item
            // was not stored.
            Assert.False(await models.SaveItemAsync(Milk("Fresh milk")));
            Assert.Equal(new[] { EValidatedNomenclatureFields.ItemBarcode }, errors);
            Assert.Null(await new ItemRepository(db.Options).GetItemByKeyAsync("Fresh milk"));
        }

        [Fact]
        public async Task ItemWithoutNameOrGroupIsRefused()
        {
            using var db = new TempDatabase();
            var events = new EventsAggregator();
            var errors = new List<EValidatedNomenclatureFields>();
            events.AddCallBack<NomenclatureValidationErrorEventArgs>(e => errors.Add(e.Field));
            ModelsService models = Create(db, events);
            Item noGroup = Milk("Milk");
            noGroup.Group = null;

            // The two failures are raised in call order, ItemName and then ItemGroup. The saves
            // are independent of each other, so the second one is refused for its null Group
            // alone.
            Assert.False(await models.SaveItemAsync(Milk(string.Empty)));
            Assert.False(await models.SaveItemAsync(noGroup));
            Assert.Equal(new[] { EValidatedNomenclatureFields.ItemName, EValidatedNomenclatureFields.ItemGroup }, errors);
        }
    }
}
