/*
 * Holds an editable partner whose properties all raise change notifications. It is built from a
 * domain AxisCompany or from a stored IBasePartner, and ParseTo turns it back into a new
 * AxisCompany. Both constructors and Copy go through Fill, which turns null strings into empty
 * ones. Validation errors live in a ValidationRules object tied to this model, and its
 * ErrorsChanged is re-raised from here. The partner type is fixed at construction: it is taken
 * from the company, or set to Common for a stored partner, and neither Copy nor Fill changes it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using AxisDomain.Nomenclatures;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Models.BaseModels;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A partner (customer or supplier) as the screens edit it; <see cref="ParseTo{T}"/> gives the
    /// domain <see cref="AxisCompany"/> the operation takes the customer discount from.
    /// </summary>
    public class PartnerModel : BaseModel, IAxisPartner
    {
        /// <summary>
        /// Rules are registered from outside through RegisterValidationData; HasErrors and
        /// GetErrors only read them.
        /// </summary>
        private readonly ValidationRules validation;
        private int id;
        private string name, principal, city, address, phone, email, taxNumber, vatNumber, bankName, bankBIC, iban, discountCard;
        private IAxisGroup group;
        /// <summary>
        /// Not exposed as a property; it only travels into the AxisCompany that ParseTo builds, so
        /// Clone keeps it.
        /// </summary>
        private EPartnerTypes type;

        /// <summary>Initializes a new instance of the <see cref="PartnerModel"/> class from a domain company.</summary>
        public PartnerModel(AxisCompany company)
        {
            validation = new ValidationRules(this);
            // Re-raised with this model as sender, so listeners see the partner rather than the
            // rules object.
            validation.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
            // A company without a group gets an empty AxisNomenclatureGroup, so Group is never
            // null.
            Fill(company.Id, company.Name, company.Principal, company.City, company.Address, company.Phone, company.Email, company.TaxNumber,
                company.VATNumber, company.BankName, company.BankBIC, company.IBAN, company.DiscountCard,
                new GroupModel(company.Group ?? new AxisNomenclatureGroup()));
            type = company.Type;
        }

        /// <summary>Initializes a new instance of the <see cref="PartnerModel"/> class from a stored partner.</summary>
        public PartnerModel(IBasePartner partner)
        {
            validation = new ValidationRules(this);
            validation.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
            Copy(partner);
            // Set after Copy; the stored partner's type is not read, so every partner built this
            // way is Common.
            type = EPartnerTypes.Common;
        }

        /// <inheritdoc/>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <inheritdoc/>
        public event Action<IAxisPartner, string, object> InvalidProperty;

        #region Properties

        /// <summary>
        /// IsNew depends on id, so its change is raised here too; RaiseAndSetIfChanged alone would
        /// notify only Id.
        /// </summary>
        public int Id { get => id; set { this.RaiseAndSetIfChanged(ref id, value); this.RaisePropertyChanged(nameof(IsNew)); } }
        public string Name { get => name; set => this.RaiseAndSetIfChanged(ref name, value); }
        public string Principal { get => principal; set => this.RaiseAndSetIfChanged(ref principal, value); }
        public string City { get => city; set => this.RaiseAndSetIfChanged(ref city, value); }
        public string Address { get => address; set => this.RaiseAndSetIfChanged(ref address, value); }
        public string Phone { get => phone; set => this.RaiseAndSetIfChanged(ref phone, value); }
        public string Email { get => email; set => this.RaiseAndSetIfChanged(ref email, value); }
        public string TaxNumber { get => taxNumber; set => this.RaiseAndSetIfChanged(ref taxNumber, value); }
        public string VATNumber { get => vatNumber; set => this.RaiseAndSetIfChanged(ref vatNumber, value); }
        public string BankName { get => bankName; set => this.RaiseAndSetIfChanged(ref bankName, value); }
        public string BankBIC { get => bankBIC; set => this.RaiseAndSetIfChanged(ref bankBIC, value); }
        public string IBAN { get => iban; set => this.RaiseAndSetIfChanged(ref iban, value); }
        public string DiscountCard { get => discountCard; set => this.RaiseAndSetIfChanged(ref discountCard, value); }

        public IAxisGroup Group
        {
            get => group;
            // Null is replaced by an empty group, so ParseTo and IBasePartner.Group never meet a
            // null group.
            set => this.RaiseAndSetIfChanged(ref group, value ?? new GroupModel(new AxisNomenclatureGroup()));
        }

        IBaseGroup IBasePartner.Group => group;

        public bool IsNew => id == 0;

        public bool HasErrors => validation.HasErrors;

        #endregion

        public void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey)
            => validation.Register(propName, invalidData, errorDescriptionKey);

        public IEnumerable GetErrors(string propertyName) => validation.GetErrors(propertyName);

        /// <summary>Casts to the domain company (built from the current data) or to this model.</summary>
        public T ParseTo<T>()
        {
            if (typeof(T) == typeof(AxisCompany))
            {
                // A new AxisCompany is built on each call from the fields as they are now, with
                // the group turned into its domain group.
                object company = new AxisCompany(id, name, principal, city, address, phone, email, taxNumber, vatNumber, bankName, bankBIC, iban,
                    discountCard, group.ParseTo<AxisNomenclatureGroup>(), type);
                return (T)company;
            }

            return this is T result ? result : throw new NotImplementedException($"Casting to {typeof(T)} is not implemented!");
        }

        /// <summary>
        /// AxisCompany is tested first; any other IBasePartner gets type Common, and any other
        /// input, null included, throws.
        /// </summary>
        public IAxisPartner Create(object baseData) => baseData switch
        {
            AxisCompany company => new PartnerModel(company),
            IBasePartner partner => new PartnerModel(partner),
            _ => throw new NotImplementedException($"Casting from {baseData?.GetType()} is not implemented!")
        };

        /// <summary>
        /// Round-trips through AxisCompany, so the clone keeps the type and gets a group built from
        /// the domain group.
        /// </summary>
        public IAxisPartner Clone() => new PartnerModel(ParseTo<AxisCompany>());

        /// <summary>
        /// The cast selects the IBasePartner overload; without it the call would resolve to this
        /// overload and recurse.
        /// </summary>
        public void Copy(IAxisPartner data) => Copy((IBasePartner)data);

        /// <summary>Takes every field (and a copy of the group) of another partner.</summary>
        public void Copy(IBasePartner data)
        {
            // An IAxisGroup is taken through its Clone, a plain IBaseGroup is wrapped in a
            // GroupModel, and a missing group becomes an empty one; the type field is left as it
            // is.
            Fill(data.Id, data.Name, data.Principal, data.City, data.Address, data.Phone, data.Email, data.TaxNumber, data.VATNumber,
                data.BankName, data.BankBIC, data.IBAN, data.DiscountCard,
                data.Group is IAxisGroup axisGroup ? axisGroup.Clone() : data.Group is null ? new GroupModel(new AxisNomenclatureGroup()) : new GroupModel(data.Group));
        }

        public override string ToString() => Name;

        /// <summary>
        /// Assigns through the property setters, so each changed value raises its notification and
        /// Id also raises IsNew.
        /// </summary>
        private void Fill(int id, string name, string principal, string city, string address, string phone, string email, string taxNumber,
            string vatNumber, string bankName, string bankBIC, string iban, string discountCard, IAxisGroup group)
        {
            Id = id;
            Name = name ?? string.Empty;
            Principal = principal ?? string.Empty;
            City = city ?? string.Empty;
            Address = address ?? string.Empty;
            Phone = phone ?? string.Empty;
            Email = email ?? string.Empty;
            TaxNumber = taxNumber ?? string.Empty;
            VATNumber = vatNumber ?? string.Empty;
            BankName = bankName ?? string.Empty;
            BankBIC = bankBIC ?? string.Empty;
            IBAN = iban ?? string.Empty;
            DiscountCard = discountCard ?? string.Empty;
            Group = group;
        }
    }
}
