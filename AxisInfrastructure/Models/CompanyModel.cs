/*
 * Wraps a domain company record in the editable partner model and adds the online-shop fields.
 * These fields live only in this model and are passed again when the model is cloned through the
 * partner interface.
 */
using AxisDomain.Nomenclatures;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// The own company (documents' issuer) with its online-shop data, as the settings screens edit it.
    /// </summary>
    public class CompanyModel : PartnerModel, IAxisCompany
    {
        /// <summary>
        /// Online-shop number and domain name start as non-null text; the shop type may be null.
        /// </summary>
        private string onlineShopNumber;
        private IKeyValue shopType;
        private string onlineShopDomainName;

        /// <summary>
        /// The base partner model gets a new domain company built from the arguments and typed as a
        /// common partner. A null group becomes a new empty nomenclature group; any other group is
        /// parsed to the domain group type.
        /// </summary>
        public CompanyModel(int id, string name, string principal, string city, string address, string phone, string email,
            string taxNumber, string vATNumber, string bankName, string bankBIC, string iBAN, string discountCard,
            string onlineShopNumber, IKeyValue shopType, string onlineShopDomainName, IAxisGroup group)
            : base(new AxisCompany(id, name, principal, city, address, phone, email, taxNumber, vATNumber, bankName, bankBIC, iBAN, discountCard,
                group?.ParseTo<AxisNomenclatureGroup>() ?? new AxisNomenclatureGroup(), EPartnerTypes.Common))
        {
            // Null texts become empty only here; the setters store whatever they are given, null
            // included.
            this.onlineShopNumber = onlineShopNumber ?? string.Empty;
            this.shopType = shopType;
            this.onlineShopDomainName = onlineShopDomainName ?? string.Empty;
        }

        /// <inheritdoc/>
        public string OnlineShopNumber { get => onlineShopNumber; set => this.RaiseAndSetIfChanged(ref onlineShopNumber, value); }

        /// <inheritdoc/>
        public IKeyValue ShopType { get => shopType; set => this.RaiseAndSetIfChanged(ref shopType, value); }

        /// <inheritdoc/>
        public string OnlineShopDomainName { get => onlineShopDomainName; set => this.RaiseAndSetIfChanged(ref onlineShopDomainName, value); }

        /// <inheritdoc/>
        IBasePartner BuildingBlocks.Services.Models.IClone<IBasePartner>.Clone() =>
            new CompanyModel(Id, Name, Principal, City, Address, Phone, Email, TaxNumber, VATNumber, BankName, BankBIC, IBAN, DiscountCard,
                onlineShopNumber, shopType, onlineShopDomainName, Group?.Clone());

        /// <inheritdoc/>
        void BuildingBlocks.Services.Models.IClone<IBasePartner>.Copy(IBasePartner data) => Copy(data);
    }
}
