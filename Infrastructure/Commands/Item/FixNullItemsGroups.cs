/*
 * Runs one repository update before passing the request on. Items get a default group through
 * SetDefaultGroup, using the parent group's id when one is given and group id 1 when the parent is
 * null or has id 0. The request itself is neither inspected nor changed.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;

namespace Infrastructure.Commands.Item
{
    public class FixNullItemsGroups : AbstractStage
    {
        #region Private fields...
        private readonly IItemRepository itemRepository;
        private readonly IBaseGroup parentGroup;
        #endregion // Private fields...

        #region Construction...
        public FixNullItemsGroups(IItemRepository itemRepository, IBaseGroup parentGroup)
        {
            this.itemRepository = itemRepository;
            this.parentGroup = parentGroup;
        }
        #endregion // Construction

        #region Ovverride methods...
        public async override Task<object> Invoke(object request)
        {
            if (parentGroup is null || parentGroup.Id is 0)
            {
                // Both a null parent and a parent with id 0 count as having no parent, so group 1
                // is used.
                await itemRepository.SetDefaultGroup(1);
                return await base.Invoke(request);
            }
            else
            {
                await itemRepository.SetDefaultGroup(parentGroup.Id);
                return await base.Invoke(request);
            }               
        }
        #endregion // Override methods...
    }
}
