/*
 * A partner row. Name and TaxNumber are indexed, but not uniquely. Deleting the partner's group
 * sets GroupId to null instead of deleting the partner.
 */
using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// A partner row with its group.
    /// </summary>
    public class Partner : IBasePartner
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string? Principal { get; set; }
        public string? City { get; set; }
        public string? Address { get; set; }
        public string? Phone { get; set; }
        public string? Email { get; set; }
        public string? TaxNumber { get; set; }
        public string? VATNumber { get; set; }
        public string? BankName { get; set; }
        public string? BankBIC { get; set; }
        public string? IBAN { get; set; }
        public string? DiscountCard { get; set; }
        public ENomenclatureStatuses Status { get; set; }

        /// <summary>
        /// Nullable so that the SetNull rule can clear it; the seeded retail customer starts with
        /// GroupId 1.
        /// </summary>
        public int? GroupId { get; set; }
        public PartnersGroup Group { get; set; }

        IBaseGroup IBasePartner.Group => Group;
    }
}
