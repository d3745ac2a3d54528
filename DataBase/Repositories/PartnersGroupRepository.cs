/*
 * Reads and writes partner groups, each call on its own short-lived context. Reads are untracked
 * and return the entities through IBaseGroup. Add and update copy only Name, Path and Discount.
 * The name check leaves out the group with the given id.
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
    /// <inheritdoc cref="IPartnersGroupRepository"/>
    public class PartnersGroupRepository : AbstractRepository, IPartnersGroupRepository
    {
        public PartnersGroupRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseGroup>> GetGroupsAsync()
        {
            using var context = CreateContext();
            // Sorting by Path, then Id, keeps groups with the same path in a fixed order.
            return (await context.PartnersGroups.AsNoTracking().OrderBy(g => g.Path).ThenBy(g => g.Id).ToListAsync()).Cast<IBaseGroup>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IBaseGroup> GetGroupByIdAsync(int id)
        {
            using var context = CreateContext();
            return await context.PartnersGroups.AsNoTracking().FirstOrDefaultAsync(g => g.Id == id);
        }

        /// <inheritdoc/>
        public async Task<int> AddGroupAsync(IBaseGroup group)
        {
            using var context = CreateContext();
            var entity = new PartnersGroup { Name = group.Name, Path = group.Path, Discount = group.Discount };
            context.PartnersGroups.Add(entity);
            await context.SaveChangesAsync();
            // The Id is assigned by SaveChangesAsync when the row is inserted.
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<bool> UpdateGroupAsync(IBaseGroup group)
        {
            using var context = CreateContext();
            // The entity is loaded with tracking so the assignments below are saved. If the Id is
            // unknown, it returns false and writes nothing.
            var entity = await context.PartnersGroups.FirstOrDefaultAsync(g => g.Id == group.Id);
            if (entity is null)
            {
                return false;
            }
            entity.Name = group.Name;
            entity.Path = group.Path;
            entity.Discount = group.Discount;
            await context.SaveChangesAsync();
            return true;
        }

        /// <inheritdoc/>
        public async Task<bool> PartnersGroupNameIsDuplicatedAsync(string name, int id)
        {
            using var context = CreateContext();
            // The given id is left out so that a group being renamed does not match itself.
            return await context.PartnersGroups.AnyAsync(g => g.Name == name && g.Id != id);
        }
    }
}
