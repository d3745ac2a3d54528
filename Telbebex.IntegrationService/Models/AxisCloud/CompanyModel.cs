/*
 * Maps a company record to XML for XmlSerializer. CompanyModel is the "Root" element and holds one
 * "Company" element, and CompanyFields carries the company's identity, contact, tax and pricing
 * settings. Several element names differ from the property names, so the XmlElement names, not the
 * C# names, set the wire format. The constructor gives every field a value, so a new instance
 * serializes with its public elements present.
 */
using Telbebex.CommonLibrary.CustomTypes;
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("Root")]
    public class CompanyModel
    {
        /// <summary>
        /// Creating the child here means Company is not null on a new instance. XmlSerializer
        /// builds objects through this parameterless constructor before reading elements, so a
        /// document without a Company element still leaves an empty CompanyFields in place.
        /// </summary>
        public CompanyModel()
        {
            this.Company = new CompanyFields();
        }

        [XmlElement("Company")]
        public CompanyFields Company { get; set; }
    }

    [Serializable]
    public class CompanyFields
    {
        /// <summary>
        /// These defaults describe a VAT-registered company that prices with VAT included, uses two
        /// decimal places for prices and quantities, and has an empty identity. Strings start as
        /// empty rather than null, so XmlSerializer writes each element even when it is unset.
        /// Elements missing from a document that is read keep these defaults.
        /// </summary>
        public CompanyFields()
        {
            this.Id = 0;
            this.Name = string.Empty;
            this.City = string.Empty;
            this.CountryId = 359;//current country Id = Bulgaria
            this.CountryCode = "BG";
            this.CurrencyCode = "BGN";
            this.Address = string.Empty;
            this.ContactPerson = string.Empty;
            this.VATNumber = string.Empty;
            this.TaxNumber = string.Empty;
            this.E_Mail = string.Empty;
            this.Phone = string.Empty;
            this.ValidUsers = 10;
            this.CurrentUsers = 1;
            this.IsVatRegistred = true;
            this.PricePercision = 2;
            this.QntPercision = 2;
            this.PricesWithVat = true;
            this.IsRegulation18 = true;
        }

        [XmlElement("id")]
        public int Id { get; set; }
        [XmlElement("CompanyName")]
        public string Name { get; set; }
        [XmlElement("City")]
        public string City { get; set; }
        [XmlElement("CountryId")]
        public int CountryId { get; set; }
        [XmlElement("CountryCode")]
        public string CountryCode { get; set; }
        [XmlElement("CurrencyCode")]
        public string CurrencyCode { get; set; }
        [XmlElement("Address")]
        public string Address { get; set; }
        [XmlElement("ContactPerson")]
        public string ContactPerson { get; set; }
        [XmlElement("Inn")]
        public string VATNumber { get; set; }
        [XmlElement("TaxNo")]
        public string TaxNumber { get; set; }
        [XmlElement("eMail")]
        public string E_Mail { get; set; }
        [XmlElement("Phone")]
        public string Phone { get; set; }
        /// <summary>
        /// XmlSerializer handles only public members, so these two internal counts are neither
        /// written nor read. They keep their constructor values of 10 and 1.
        /// </summary>
        [XmlElement("ValidUsers")]
        internal int ValidUsers { get; set; }
        [XmlElement("CurrentUsers")]
        internal int CurrentUsers { get; set; }
        /// <summary>
        /// The constructor assigns plain true to XmlSerializerBool flags like this one, which
        /// relies on a conversion from bool that the type provides.
        /// </summary>
        [XmlElement("IsVatRegistred")]
        public XmlSerializerBool IsVatRegistred { get; set; }
        [XmlElement("PricePercision")]
        public int PricePercision { get; set; }
        [XmlElement("QntPercision")]
        public int QntPercision { get; set; }
        [XmlElement("PricesWithVat")]
        public XmlSerializerBool PricesWithVat { get; set; }
        [XmlElement("H18")]
        public CustomTypes.XmlSerializerBool IsRegulation18 { get; set; }
    }
}
