/*
 * Assigns a default group to partners through the repository, then passes the request to the base
 * stage. It uses the parent group's id when a parent with a non-zero id is given, and group id 1
 * otherwise.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;

namespace Infrastructure.Commands.Partner
{
    public class FixNullPartnersGroups : AbstractStage
    {
        #region Private fields 
        private readonly IPartnerRepository partnerRepository;
        private readonly IBaseGroup parentGroup;
        #endregion // Private fields

        #region Construction
        public FixNullPartnersGroups(IPartnerRepository partnerRepository, IBaseGroup parentGroup)
        {
            this.partnerRepository = partnerRepository;
            this.parentGroup = parentGroup;
        }
        #endregion // Construction

        #region Ovverride methods
        public async override Task<object> Invoke(object request)
        {
            if (parentGroup is null || parentGroup.Id is 0)
            {
                await partnerRepository.SetDefaultGroup(1);
            }
            else
            {
                await partnerRepository.SetDefaultGroup(parentGroup.Id);
            }

            // The base call runs after the update in both branches, and its result, not anything
            // from SetDefaultGroup, is what Invoke returns.
            return await base.Invoke(request);
        }
        #endregion // Ovverride methods
    }
}
