/*
 * Reads and writes catalogue items together with their group, VAT group and extra codes. Reads
 * build on an untracked query that includes those relations, and most lookups narrow it to active
 * items. Writes go through Fill, which copies the fields, turns a missing or non-positive group id
 * into null and rebuilds the code list. Updates first load the tracked row with its codes, so the
 * replaced codes are saved with it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IItemRepository"/>
    public class ItemRepository : AbstractRepository, IItemRepository
    {
        public ItemRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <summary>
        /// Items with their group, VAT group and codes.
        /// </summary>
        private static IQueryable<Item> Full(DatabaseContext context) =>
            context.Items.AsNoTracking().Include(i => i.Group).Include(i => i.VATGroup).Include(i => i.Codes);

        /// <summary>
        /// Keeps only items in the Active status. The by-id lookup uses Full instead, so it also
        /// finds items in other statuses.
        /// </summary>
        private static IQueryable<Item> Active(DatabaseContext context) =>
            Full(context).Where(i => i.Status == ENomenclatureStatuses.Active);

        /// <inheritdoc/>
        public async Task<IList<IBaseItem>> GetItemsAsync()
        {
            using var context = CreateContext();
            return (await Active(context).OrderBy(i => i.Id).ToListAsync()).Cast<IBaseItem>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IBaseItem> GetItemByIdAsync(int id)
        {
            using var context = CreateContext();
            return await Full(context).FirstOrDefaultAsync(i => i.Id == id);
        }

        /// <inheritdoc/>
        public async Task<IBaseItem> GetItemByBarcodeAsync(string barcode)
        {
            using var context = CreateContext();
            // The item's own barcode is tried first. Only when none matches are the extra codes
            // searched, so a code on another item cannot shadow a main barcode.
            return await Active(context).FirstOrDefaultAsync(i => i.Barcode == barcode)
                ?? await Active(context).FirstOrDefaultAsync(i => i.Codes.Any(c => c.Code == barcode));
        }

        /// <inheritdoc/>
        public async Task<IBaseItem> GetItemByKeyAsync(string key)
        {
            using var context = CreateContext();
            // An exact name match is tried before a code or barcode match.
            return await Active(context).FirstOrDefaultAsync(i => i.Name == key)
                ?? await Active(context).FirstOrDefaultAsync(i => i.Code == key || i.Barcode == key);
        }

        /// <inheritdoc/>
        public async Task<int> AddItemAsync(IBaseItem item)
        {
            using var context = CreateContext();
            var entity = new Item();
            Fill(entity, item);
            context.Items.Add(entity);
            await context.SaveChangesAsync();
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<bool> UpdateItemAsync(IBaseItem item)
        {
            using var context = CreateContext();
            // Codes must be loaded and tracked here so that Fill's Clear and Add replace them when
            // the changes are saved. A missing id returns false without saving anything.
            var entity = await context.Items.Include(i => i.Codes).FirstOrDefaultAsync(i => i.Id == item.Id);
            if (entity is null)
            {
                return false;
            }
            Fill(entity, item);
            await context.SaveChangesAsync();
            return true;
        }

        /// <inheritdoc/>
        public async Task SetDefaultGroup(int groupId)
        {
            using var context = CreateContext();
            // Items with no group, or with a group id that matches no group row, are moved to
            // groupId. This runs as one bulk update in the database, so no entities are loaded and
            // no SaveChangesAsync is needed.
            await context.Items.Where(i => i.GroupId == null || !context.ItemsGroups.Any(g => g.Id == i.GroupId))
                .ExecuteUpdateAsync(s => s.SetProperty(i => i.GroupId, groupId));
        }

        /// <inheritdoc/>
        public async Task<bool> ItemBarcodeIsDuplicatedAsync(string barcode, int id)
        {
            // Items without a barcode do not collide.
            if (string.IsNullOrEmpty(barcode))
            {
                return false;
            }
            using var context = CreateContext();
            // Only active items count, and the row with the given id is skipped. Both main
            // barcodes and extra codes are checked, so a barcode equal to another active item's
            // extra code counts as a duplicate.
            return await context.Items.AnyAsync(i => i.Id != id && i.Status == ENomenclatureStatuses.Active &&
                (i.Barcode == barcode || i.Codes.Any(c => c.Code == barcode)));
        }

        /// <inheritdoc/>
        public async Task<bool> ItemNameIsDuplicatedAsync(string name, int id)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            using var context = CreateContext();
            return await context.Items.AnyAsync(i => i.Id != id && i.Status == ENomenclatureStatuses.Active && i.Name == name);
        }

        /// <summary>
        /// Copies the item's data into the row; the codes are replaced by the item's codes.
        /// </summary>
        private static void Fill(Item entity, IBaseItem item)
        {
            entity.Code = item.Code;
            entity.Barcode = item.Barcode;
            entity.Name = item.Name;
            entity.Measure = item.Measure;
            // A null group, or one with Id 0 or less, stores null, because the lifted comparison
            // with null is false.
            entity.GroupId = item.Group?.Id > 0 ? item.Group.Id : null;
            entity.VATGroupId = item.VATGroup?.Id > 0 ? item.VATGroup.Id : null;
            entity.Codes.Clear();
            // A null code list leaves the item with no codes after the Clear above.
            foreach (IBaseItemCode code in item.Codes ?? Enumerable.Empty<IBaseItemCode>())
            {
                entity.Codes.Add(new ItemCode { Code = code.Code, Measure = code.Measure, Multiplier = code.Multiplier });
            }
        }
    }
}
