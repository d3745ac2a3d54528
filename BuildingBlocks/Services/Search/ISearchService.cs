using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Models;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Search
{
    /// <summary>
    /// Looks up items and companies in the online catalogue.
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Sets the language and program the look-ups are made for.
        /// </summary>
        void InitializeSearchService(ELanguages language, ESolutions solution);

        /// <summary>
        /// Item with the barcode, or null.
        /// </summary>
        Task<IItem> GetItemData(string barcode);

        /// <summary>
        /// Company with the key (tax number), or null.
        /// </summary>
        Task<IPartner> GetPartnerData(string key);
    }
}
