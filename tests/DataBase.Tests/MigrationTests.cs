/*
 * Checks that migrating a fresh database leaves no migration pending and creates the seed rows.
 * These are four VAT groups in code order, the base items and partners groups, a base partner in
 * the base group, a base item whose VAT group value is 20, and a Card payment type.
 */
using System.Linq;
using System.Threading.Tasks;
using DataBase.Repositories;
using Microsoft.EntityFrameworkCore;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace DataBase.Tests
{
    public class MigrationTests
    {
        [Fact]
        public async Task Migrating_an_empty_database_creates_the_schema_and_the_seed_rows()
        {
            using var db = new DatabaseFixture();
            using var context = new DatabaseContext(db.Options);

            Assert.Empty(context.Database.GetPendingMigrations());
            Assert.Equal(new[] { "А", "Б", "В", "Г" }, (await new VATsRepository(db.Options).GetVATGroupsAsync()).Select(v => v.Code));
            Assert.NotNull(await new ItemsGroupRepository(db.Options).GetGroupByIdAsync(DatabaseContext.BaseRecordId));
            Assert.NotNull(await new PartnersGroupRepository(db.Options).GetGroupByIdAsync(DatabaseContext.BaseRecordId));
            // A null status list puts no status filter on the lookup, as the partner deletion test
            // shows.
            Assert.Equal(DatabaseContext.BaseRecordId, (await new PartnerRepository(db.Options).GetPartnerByIdAsync(DatabaseContext.BaseRecordId, null)).Group.Id);
            Assert.Equal(20M, (await new ItemRepository(db.Options).GetItemByIdAsync(DatabaseContext.BaseRecordId)).VATGroup.Value);
            Assert.Contains((await new PaymentTypesRepository(db.Options).GetPaymentTypesAsync()), p => p.PaymentType == EPaymentTypes.Card);
        }
    }
}
