/*
 * Looks up a partner through the repository by the name given at construction. A match is returned
 * converted to an IPartner via PartnerModel. A null or empty name, or a lookup with no match,
 * hands the unchanged request to the base stage.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using Common;
using Infrastructure.Models.BaseModels;

namespace Infrastructure.Commands.Partner
{
    public class SearchPartnerIntoDatabaseByName : AbstractStage
    {
        #region Private fields...
        private readonly IPartnerRepository partnerRepository;
        private readonly string partnerName;
        #endregion // Private fields...

        #region Construction...
        public SearchPartnerIntoDatabaseByName(IPartnerRepository partnerRepository, string partnerName)
        {
            this.partnerRepository = partnerRepository;
            this.partnerName = partnerName;
        }
        #endregion // Construction...

        #region Ovverride methods...
        public async override Task<object> Invoke(object request)
        {
            if (!string.IsNullOrEmpty(partnerName))
            {
                // Only one query is made, and only for a non-empty name. How names are matched is
                // left to GetPartnerByNameAsync, and a null result falls through to the base call.
                IBasePartner foundParntner = await partnerRepository.GetPartnerByNameAsync(partnerName);

                if (foundParntner is not null)
                {
                    ICasting<IPartner> partnerModel = new PartnerModel();
                    return partnerModel.Create(foundParntner); 
                }
            }

            return await base.Invoke(request);
        }
        #endregion // Ovverride methods...
    }
}
