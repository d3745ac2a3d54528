/*
 * Tries each key given at construction, in order, against the partner repository and returns the
 * first match converted to an IPartner. Null or empty keys are skipped. If no key matches, the
 * request goes to the base stage.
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
    public class SearchPartnerIntoDatabaseByKey : AbstractStage
    {
        #region Private fields...
        private readonly IPartnerRepository partnerRepository;
        private readonly string[] keys;
        #endregion // Private fields...

        #region Construction...
        public SearchPartnerIntoDatabaseByKey(IPartnerRepository partnerRepository, params string[] keys)
        {
            this.partnerRepository = partnerRepository;
            this.keys = keys;
        }
        #endregion // Construction...

        #region Ovverride methods...
        public async override Task<object> Invoke(object request)
        {
            // Order matters: with keys {"", "A", "B"} the empty key is skipped, a hit on "A"
            // returns at once, and "B" is never queried. An empty keys array goes straight to the
            // base call.
            foreach (string key in keys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    IBasePartner foundPartner = await partnerRepository.GetPartnerByKeyAsync(key);
                    if (foundPartner is not null)
                    {
                        ICasting<IPartner> partnerModel = new PartnerModel();
                        return partnerModel.Create(foundPartner);
                    }
                }
            }

            return await base.Invoke(request);
        }
        #endregion // Ovverride methods...
    }
}
