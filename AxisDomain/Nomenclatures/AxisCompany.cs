using AxisDomain.Interfaces;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Nomenclatures
{
    /// <summary>
    /// A partner company; an operation gives its customer the discount of the company's group.
    /// </summary>
    public class AxisCompany : IAxisDomain
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisCompany"/> class.
        /// </summary>
        /// <param name="id">Id of the company.</param>
        /// <param name="name">Name.</param>
        /// <param name="principal">Principal (director).</param>
        /// <param name="city">City.</param>
        /// <param name="address">Address.</param>
        /// <param name="phone">Phone.</param>
        /// <param name="email">E-mail.</param>
        /// <param name="taxNumber">Tax number.</param>
        /// <param name="vATNumber">VAT number.</param>
        /// <param name="bankName">Bank name.</param>
        /// <param name="bankBIC">Bank BIC.</param>
        /// <param name="iBAN">IBAN.</param>
        /// <param name="discountCard">Discount card.</param>
        /// <param name="group">Group of the company.</param>
        /// <param name="type">Type of the partner.</param>
        public AxisCompany(int id, string name, string principal, string city, string address, string phone, string email, string taxNumber, string vATNumber, string bankName, string bankBIC, string iBAN, string discountCard, AxisNomenclatureGroup group, EPartnerTypes type)
        {
            this.Id = id;
            this.Name = name;
            this.Principal = principal;
            this.City = city;
            this.Address = address;
            this.Phone = phone;
            this.Email = email;
            this.TaxNumber = taxNumber;
            this.VATNumber = vATNumber;
            this.BankName = bankName;
            this.BankBIC = bankBIC;
            this.IBAN = iBAN;
            this.DiscountCard = discountCard;
            this.Group = group;
            this.Type = type;
        }

        /// <summary>Gets the id.</summary>
        public int Id { get; }

        /// <summary>Gets the name.</summary>
        public string Name { get; }

        /// <summary>Gets the principal.</summary>
        public string Principal { get; }

        /// <summary>Gets the city.</summary>
        public string City { get; }

        /// <summary>Gets the address.</summary>
        public string Address { get; }

        /// <summary>Gets the phone.</summary>
        public string Phone { get; }

        /// <summary>Gets the e-mail.</summary>
        public string Email { get; }

        /// <summary>Gets the tax number.</summary>
        public string TaxNumber { get; }

        /// <summary>Gets the VAT number.</summary>
        public string VATNumber { get; }

        /// <summary>Gets the bank name.</summary>
        public string BankName { get; }

        /// <summary>Gets the bank BIC.</summary>
        public string BankBIC { get; }

        /// <summary>Gets the IBAN.</summary>
        public string IBAN { get; }

        /// <summary>Gets the discount card.</summary>
        public string DiscountCard { get; }

        /// <summary>Gets the group of the company.</summary>
        public AxisNomenclatureGroup Group { get; }

        /// <summary>Gets the type of the partner.</summary>
        public EPartnerTypes Type { get; }
    }
}
