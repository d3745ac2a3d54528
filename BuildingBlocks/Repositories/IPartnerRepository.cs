using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Stored partners (customers and suppliers).
    /// </summary>
    public interface IPartnerRepository
    {
        /// <summary>
        /// The active partners.
        /// </summary>
        Task<IList<IBasePartner>> GetPartnersAsync();

        /// <summary>
        /// The partner with this id whose status is one of <paramref name="statuses"/> (any status when
        /// null), or null.
        /// </summary>
        Task<IBasePartner> GetPartnerByIdAsync(int id, List<ENomenclatureStatuses> statuses);

        /// <summary>
        /// The active partner whose tax number, VAT number, discount card, phone or e-mail is the key; or null.
        /// </summary>
        Task<IBasePartner> GetPartnerByKeyAsync(string key);

        /// <summary>
        /// The active partner with this name, or null.
        /// </summary>
        Task<IBasePartner> GetPartnerByNameAsync(string name);

        /// <summary>
        /// Stores a new partner; returns its id.
        /// </summary>
        Task<int> AddPartnerAsync(IBasePartner partner);

        /// <summary>
        /// Writes the partner's data over the stored partner; false when there is none.
        /// </summary>
        Task<bool> UpdatePartnerAsync(IBasePartner partner);

        /// <summary>
        /// Marks the partner deleted; false when there is none.
        /// </summary>
        Task<bool> DeletePartnerAsync(int id);

        /// <summary>
        /// Moves the partners that have no group (or a group that no longer exists) into the given group.
        /// </summary>
        Task SetDefaultGroup(int groupId);

        /// <summary>
        /// True when another active partner than <paramref name="id"/> has this name.
        /// </summary>
        Task<bool> PartnerNameIsDuplicatedAsync(string name, int id);

        /// <summary>
        /// True when another active partner than <paramref name="id"/> has this tax number.
        /// </summary>
        Task<bool> PartnerTaxNumberIsDuplicatedAsync(string taxNumber, int id);

        /// <summary>
        /// True when another active partner than <paramref name="id"/> has this VAT number.
        /// </summary>
        Task<bool> PartnerVATNumberIsDuplicatedAsync(string vatNumber, int id);

        /// <summary>
        /// True when another active partner than <paramref name="id"/> has this phone.
        /// </summary>
        Task<bool> PartnerPhoneIsDuplicatedAsync(string phone, int id);

        /// <summary>
        /// True when another active partner than <paramref name="id"/> has this e-mail.
        /// </summary>
        Task<bool> PartnerEMailIsDuplicatedAsync(string email, int id);
    }
}
