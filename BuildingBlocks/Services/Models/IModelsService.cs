using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// Loads and saves the nomenclatures (items, groups, partners, VAT groups, payment types), checking
    /// them with the program's rules before they are saved.
    /// </summary>
    public interface IModelsService
    {
        /// <summary>
        /// The item with the barcode: from the database, else from the online catalogue, else a new
        /// unnamed item with the barcode; null for an empty barcode.
        /// </summary>
        Task<IItem> FindItemAsync(string barcode);

        /// <summary>
        /// The partner with the key (tax or VAT number): from the database, else from the online
        /// catalogue; null when neither knows it.
        /// </summary>
        Task<IPartner> FindPartnerAsync(string key);

        /// <summary>
        /// Adds (id 0) or updates the item when it passes the item rules; false when a rule refused it.
        /// </summary>
        Task<bool> SaveItemAsync(IBaseItem item);

        /// <summary>
        /// Adds (id 0) or updates the partner when it passes the partner rules.
        /// </summary>
        Task<bool> SavePartnerAsync(IBasePartner partner);

        /// <summary>
        /// The VAT groups.
        /// </summary>
        Task<IList<IBaseVATGroup>> GetVATGroupsAsync();

        /// <summary>
        /// The payment types.
        /// </summary>
        Task<IList<IBasePaymentType>> GetPaymentTypesAsync();
    }
}
