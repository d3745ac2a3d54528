/*
 * Looks up a partner by the id given at construction and returns it converted to an IPartner
 * through PartnerModel. Ids of zero or below, and ids with no match, leave the request to the base
 * stage. The constructor takes the repository first and the id second.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Common;
using Infrastructure.Models.BaseModels;
using Telbebex.CommonLibrary.Enums;
using System.Collections.Generic;

namespace Infrastructure.Commands.Partner
{
    public class SearchPartnerIntoDatabaseById : AbstractStage
    {
        #region Private fields...
        private readonly IPartnerRepository partnerRepository;
        private readonly int partnerId;
        #endregion // Private fields...

        #region Construction...
        public SearchPartnerIntoDatabaseById(IPartnerRepository partnerRepository, int partnerId)
        {
            this.partnerRepository = partnerRepository;
            this.partnerId = partnerId;
        }
        #endregion // Construction...

        #region Ovverride methods...
        public async override Task<object> Invoke(object request)
        {
            if (partnerId > 0)
            {
                // Null is cast to List<ENomenclatureStatuses> so that it binds as the status-list
                // argument, which means no list of statuses is passed.
                IBasePartner foundPartner = await partnerRepository.GetPartnerByIdAsync(partnerId, (List<ENomenclatureStatuses>)null);
                if (foundPartner is not null)
                {
                    // A found record is returned as a converted model, and the base stage is not
                    // called.
                    ICasting<IPartner> partnerModel = new PartnerModel();
                    return partnerModel.Create(foundPartner);
                }
            }
            
            return await base.Invoke(request);
        }
        #endregion // Ovverride methods...
    }
}
