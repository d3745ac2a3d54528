/*
 * Reads and writes partners. Full adds the partner's group to untracked reads, and Active narrows
 * that to partners with Active status. The list, key and name lookups use Active; the by-id lookup
 * lets the caller choose which statuses to accept. Deleting only sets the status to Deleted, so
 * the row stays but is hidden from active reads. Add and update both copy fields through Fill, and
 * all five duplicate checks go through IsDuplicatedAsync.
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
    /// <inheritdoc cref="IPartnerRepository"/>
    public class PartnerRepository : AbstractRepository, IPartnerRepository
    {
        public PartnerRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        private static IQueryable<Partner> Full(DatabaseContext context) =>
            context.Partners.AsNoTracking().Include(p => p.Group);

        private static IQueryable<Partner> Active(DatabaseContext context) =>
            Full(context).Where(p => p.Status == ENomenclatureStatuses.Active);

        /// <inheritdoc/>
        public async Task<IList<IBasePartner>> GetPartnersAsync()
        {
            using var context = CreateContext();
            // Sorting by Id keeps the list order stable.
            return (await Active(context).OrderBy(p => p.Id).ToListAsync()).Cast<IBasePartner>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IBasePartner> GetPartnerByIdAsync(int id, List<ENomenclatureStatuses> statuses)
        {
            using var context = CreateContext();
            IQueryable<Partner> query = Full(context).Where(p => p.Id == id);
            // A null list accepts any status. An empty list matches no partner, because Contains
            // is false for every status.
            if (statuses is not null)
            {
                query = query.Where(p => statuses.Contains(p.Status));
            }
            return await query.FirstOrDefaultAsync();
        }

        /// <inheritdoc/>
        public async Task<IBasePartner> GetPartnerByKeyAsync(string key)
        {
            using var context = CreateContext();
            // The key is compared with five fields at once. No order is set, so if two active
            // partners share the value, which one is returned is not fixed.
            return await Active(context).FirstOrDefaultAsync(p =>
                p.TaxNumber == key || p.VATNumber == key || p.DiscountCard == key || p.Phone == key || p.Email == key);
        }

        /// <inheritdoc/>
        public async Task<IBasePartner> GetPartnerByNameAsync(string name)
        {
            using var context = CreateContext();
            return await Active(context).FirstOrDefaultAsync(p => p.Name == name);
        }

        /// <inheritdoc/>
        public async Task<int> AddPartnerAsync(IBasePartner partner)
        {
            using var context = CreateContext();
            var entity = new Partner();
            Fill(entity, partner);
            context.Partners.Add(entity);
            await context.SaveChangesAsync();
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<bool> UpdatePartnerAsync(IBasePartner partner)
        {
            using var context = CreateContext();
            // The entity is loaded with tracking so the changes made by Fill are saved. If no
            // partner has this Id, it returns false.
            var entity = await context.Partners.FirstOrDefaultAsync(p => p.Id == partner.Id);
            if (entity is null)
            {
                return false;
            }
            Fill(entity, partner);
            await context.SaveChangesAsync();
            return true;
        }

        /// <inheritdoc/>
        public async Task<bool> DeletePartnerAsync(int id)
        {
            using var context = CreateContext();
            // ExecuteUpdateAsync runs straight in the database, without loading any entity. It
            // returns true when the statement reports at least one affected row.
            return await context.Partners.Where(p => p.Id == id)
                .ExecuteUpdateAsync(s => s.SetProperty(p => p.Status, ENomenclatureStatuses.Deleted)) > 0;
        }

        /// <inheritdoc/>
        public async Task SetDefaultGroup(int groupId)
        {
            using var context = CreateContext();
            // Every partner with no group, or with a group id that no longer exists, is moved to
            // groupId. There is no status filter, so deleted partners move too, and groupId itself
            // is not checked.
            await context.Partners.Where(p => p.GroupId == null || !context.PartnersGroups.Any(g => g.Id == p.GroupId))
                .ExecuteUpdateAsync(s => s.SetProperty(p => p.GroupId, groupId));
        }

        /// <inheritdoc/>
        public Task<bool> PartnerNameIsDuplicatedAsync(string name, int id) => IsDuplicatedAsync(name, p => p.Name == name, id);

        /// <inheritdoc/>
        public Task<bool> PartnerTaxNumberIsDuplicatedAsync(string taxNumber, int id) => IsDuplicatedAsync(taxNumber, p => p.TaxNumber == taxNumber, id);

        /// <inheritdoc/>
        public Task<bool> PartnerVATNumberIsDuplicatedAsync(string vatNumber, int id) => IsDuplicatedAsync(vatNumber, p => p.VATNumber == vatNumber, id);

        /// <inheritdoc/>
        public Task<bool> PartnerPhoneIsDuplicatedAsync(string phone, int id) => IsDuplicatedAsync(phone, p => p.Phone == phone, id);

        /// <inheritdoc/>
        public Task<bool> PartnerEMailIsDuplicatedAsync(string email, int id) => IsDuplicatedAsync(email, p => p.Email == email, id);

        /// <summary>
        /// True when an active partner other than <paramref name="id"/> matches; an empty value is
        /// never a duplicate.
        /// </summary>
        private async Task<bool> IsDuplicatedAsync(string value, System.Linq.Expressions.Expression<System.Func<Partner, bool>> match, int id)
        {
            // A null or empty value is never a duplicate, so any number of partners can leave, for
            // example, the phone blank.
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            using var context = CreateContext();
            // The partner itself and partners that are not active are left out first, so a deleted
            // partner's name or number can be used again.
            return await context.Partners.Where(p => p.Id != id && p.Status == ENomenclatureStatuses.Active).AnyAsync(match);
        }

        private static void Fill(Partner entity, IBasePartner partner)
        {
            entity.Name = partner.Name;
            entity.Principal = partner.Principal;
            entity.City = partner.City;
            entity.Address = partner.Address;
            entity.Phone = partner.Phone;
            entity.Email = partner.Email;
            entity.TaxNumber = partner.TaxNumber;
            entity.VATNumber = partner.VATNumber;
            entity.BankName = partner.BankName;
            entity.BankBIC = partner.BankBIC;
            entity.IBAN = partner.IBAN;
            entity.DiscountCard = partner.DiscountCard;
            // A missing group, or one with Id 0 or less, clears the link. Fill copies neither Id
            // nor Status, so an update keeps the existing status and a new partner gets the
            // entity's default status.
            entity.GroupId = partner.Group?.Id > 0 ? partner.Group.Id : null;
        }
    }
}
