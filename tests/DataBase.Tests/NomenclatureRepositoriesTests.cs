/*
 * Repository tests for items, item codes, partners and groups, each on a database of its own. The
 * duplicate checks take a value and the id of the record being edited. The record with that id is
 * left out, so 0 checks against every record and the record's own id excludes itself. NewItem
 * builds an item in group 1 with VAT group 2, plus any extra codes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using DataBase.Repositories;
using Xunit;

namespace DataBase.Tests
{
    public class NomenclatureRepositoriesTests
    {
        private static Item NewItem(string code, string name, string barcode, params string[] codes)
        {
            var item = new Item { Code = code, Name = name, Barcode = barcode, Measure = "pcs.", Group = new ItemsGroup { Id = 1 }, VATGroup = new VATGroup { Id = 2 } };
            foreach (string c in codes)
            {
                // Each extra code is counted in boxes with multiplier 10.
                item.Codes.Add(new ItemCode { Code = c, Measure = "box", Multiplier = 10 });
            }
            return item;
        }

        [Fact]
        public async Task Item_duplicates_are_found_in_other_items_only()
        {
            using var db = new DatabaseFixture();
            var items = new ItemRepository(db.Options);
            int id = await items.AddItemAsync(NewItem("2", "Milk", "3800000000010", "3800000000027"));

            Assert.True(await items.ItemBarcodeIsDuplicatedAsync("3800000000010", 0));
            // An extra code counts as a duplicate just as the main barcode does.
            Assert.True(await items.ItemBarcodeIsDuplicatedAsync("3800000000027", 0));
            // Passing the item's own id leaves the item out, so its barcode is no duplicate of
            // itself.
            Assert.False(await items.ItemBarcodeIsDuplicatedAsync("3800000000010", id));
            Assert.False(await items.ItemBarcodeIsDuplicatedAsync(string.Empty, 0));
            Assert.True(await items.ItemNameIsDuplicatedAsync("Milk", 0));
            Assert.False(await items.ItemNameIsDuplicatedAsync("Milk", id));
        }

        [Fact]
        public async Task Item_lookups_find_the_main_and_the_additional_codes()
        {
            using var db = new DatabaseFixture();
            var items = new ItemRepository(db.Options);
            int id = await items.AddItemAsync(NewItem("2", "Milk", "3800000000010", "2812345"));

            // The lookup by barcode also finds the item through its extra code.
            Assert.Equal(id, (await items.GetItemByBarcodeAsync("2812345")).Id);
            Assert.Equal(id, (await items.GetItemByKeyAsync("Milk")).Id);
            // The lookup by key matches the item's name and also its code.
            Assert.Equal(id, (await items.GetItemByKeyAsync("2")).Id);
            Assert.Null(await items.GetItemByKeyAsync("Bread"));
            // "2812345" is no EAN/UPC barcode; the item's EAN-13 is.
            Assert.Equal(new[] { "2812345" }, await new ItemsCodesRepository(db.Options).GetNotStandartBarcodesAsync());
        }

        [Fact]
        public async Task Next_item_code_follows_the_greatest_numeric_code()
        {
            using var db = new DatabaseFixture();
            var codes = new ItemsCodesRepository(db.Options);
            // On a fresh database the next item code is 2.
            Assert.Equal(2, await codes.GetNextItemCodeAsync());

            var items = new ItemRepository(db.Options);
            await items.AddItemAsync(NewItem("41", "Milk", null));
            await items.AddItemAsync(NewItem("A99", "Bread", null));
            // The non-numeric code A99 is ignored, so the greatest numeric code, 41, gives 42.
            Assert.Equal(42, await codes.GetNextItemCodeAsync());
        }

        [Fact]
        public async Task Partner_duplicates_are_found_in_other_active_partners_only()
        {
            using var db = new DatabaseFixture();
            var partners = new PartnerRepository(db.Options);
            int id = await partners.AddPartnerAsync(new Partner { Name = "Shop Ltd", TaxNumber = "123456789", VATNumber = "BG123456789", Email = "shop@example.com", Group = new PartnersGroup { Id = 1 } });

            Assert.True(await partners.PartnerTaxNumberIsDuplicatedAsync("123456789", 0));
            Assert.False(await partners.PartnerTaxNumberIsDuplicatedAsync("123456789", id));
            Assert.True(await partners.PartnerVATNumberIsDuplicatedAsync("BG123456789", 0));
            Assert.True(await partners.PartnerEMailIsDuplicatedAsync("shop@example.com", 0));
            Assert.True(await partners.PartnerNameIsDuplicatedAsync("Shop Ltd", 0));
            // Two partners without a phone do not collide.
            Assert.False(await partners.PartnerPhoneIsDuplicatedAsync(null, 0));
            // The lookup by key finds the partner by its VAT number.
            Assert.Equal(id, (await partners.GetPartnerByKeyAsync("BG123456789")).Id);

            // After deletion, the duplicate check and the lookup by name no longer see the
            // partner. The lookup by id finds it only without a status filter, so the row stays
            // stored but is no longer Active.
            Assert.True(await partners.DeletePartnerAsync(id));
            Assert.False(await partners.PartnerTaxNumberIsDuplicatedAsync("123456789", 0));
            Assert.Null(await partners.GetPartnerByNameAsync("Shop Ltd"));
            Assert.Null(await partners.GetPartnerByIdAsync(id, new List<ENomenclatureStatuses> { ENomenclatureStatuses.Active }));
            Assert.NotNull(await partners.GetPartnerByIdAsync(id, null));
        }

        [Fact]
        public async Task Group_names_are_duplicated_only_in_other_groups()
        {
            using var db = new DatabaseFixture();
            var groups = new ItemsGroupRepository(db.Options);
            // The new group's own id leaves it out of the name check, just as with items.
            int groupId = await groups.AddGroupAsync(new ItemsGroup { Name = "Drinks", Path = "-2-" });
            Assert.True(await groups.ItemsGroupNameIsDuplicatedAsync("Drinks", 0));
            Assert.False(await groups.ItemsGroupNameIsDuplicatedAsync("Drinks", groupId));
        }
    }
}
