/*
 * Asks the search service about each non-empty key in turn and returns the first partner it finds.
 * That result is already an IPartner, so no conversion is needed. When every key is empty or
 * yields null, the request goes to the base stage.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Search;

namespace Infrastructure.Commands.Partner
{
    public class SearchPartnerOnTelbebexClub : AbstractStage
    {
        #region Private fields...
        private readonly ISearchService searchService;
        private readonly string[] keys;
        #endregion // Private fields...

        #region Construction...
        public SearchPartnerOnTelbebexClub(ISearchService searchService, params string[] keys)
        {
            this.searchService = searchService;
            this.keys = keys;
        }
        #endregion // Construction...

        #region Ovverride methods...
        public async override Task<object> Invoke(object request)
        {
            foreach (string key in keys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    // Each key costs one awaited service call, the calls run one after another,
                    // and the loop stops at the first non-null result.
                    IPartner foundOnTelbebexClubPartner = await searchService.GetPartnerData(key);
                    if (foundOnTelbebexClubPartner is not null)
                        return foundOnTelbebexClubPartner;
                }
            }

            return await base.Invoke(request);
        }
        #endregion // Ovverride methods...
    }
}
