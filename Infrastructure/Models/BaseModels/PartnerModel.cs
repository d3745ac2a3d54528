/*
 * Copies a partner's fields into a plain model that the search stages pass on. It also works as a
 * factory: Create accepts only an IBasePartner and builds a new model through the copying
 * constructor. ParseTo hands back this same instance when it already is the requested type.
 */
using System;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// A partner as the search stages hand it on: a copy of the partner's data.
    /// </summary>
    public class PartnerModel : BaseModel, IPartner, ICasting<IPartner>
    {
        public PartnerModel()
        {
        }

        /// <summary>A copy of <paramref name="partner"/>.</summary>
        public PartnerModel(IBasePartner partner)
        {
            // Fields are copied one by one, and Group is assigned as the same reference rather
            // than cloned. A null partner throws at the first read.
            Id = partner.Id;
            Name = partner.Name;
            Principal = partner.Principal;
            City = partner.City;
            Address = partner.Address;
            Phone = partner.Phone;
            Email = partner.Email;
            TaxNumber = partner.TaxNumber;
            VATNumber = partner.VATNumber;
            BankName = partner.BankName;
            BankBIC = partner.BankBIC;
            IBAN = partner.IBAN;
            DiscountCard = partner.DiscountCard;
            Group = partner.Group;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Principal { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string TaxNumber { get; set; }
        public string VATNumber { get; set; }
        public string BankName { get; set; }
        public string BankBIC { get; set; }
        public string IBAN { get; set; }
        public string DiscountCard { get; set; }
        public IBaseGroup Group { get; set; }

        /// <summary>A new partner model with the data of an <see cref="IBasePartner"/>.</summary>
        public IPartner Create(object baseData) => baseData is IBasePartner partner
            ? new PartnerModel(partner)
            : throw new NotImplementedException($"Creating a partner from {baseData?.GetType()} is not implemented!");

        /// <summary>
        /// This casts and does not convert. ParseTo&lt;IPartner&gt;() or
        /// ParseTo&lt;PartnerModel&gt;() return this very object, and any type the model doesn't
        /// implement throws NotImplementedException.
        /// </summary>
        public TOut ParseTo<TOut>() => this is TOut result ? result : throw new NotImplementedException($"Casting to {typeof(TOut)} is not implemented!");
    }
}
