namespace Telbebex.SearchService.Models
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Company information model
    /// </summary>
    [Serializable]
    [XmlRoot("Company")]
    public class CompanyModel : SearchableModel
    {
        #region Properties

        /// <summary>
        /// Company name
        /// </summary>
        [XmlElement("CompanyName")]
        public string Name { get; set; }

        /// <summary>
        /// Bulstat
        /// </summary>
        [XmlElement("Bulstat")]
        public string TaxNumber { get; set; }

        /// <summary>
        /// VAT number
        /// </summary>
        [XmlElement("VatNumber")]
        public string VatNumber { get; set; }

        /// <summary>
        /// Company form
        /// </summary>
        [XmlElement("CompanyKind")]
        public string CompanyKind { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        [XmlElement("Address")]
        public string Address { get; set; }

        /// <summary>
        /// City
        /// </summary>
        [XmlElement("City")]
        public string City { get; set; }

        /// <summary>
        /// Region name
        /// </summary>
        [XmlElement("Area")]
        public string Area { get; set; }

        /// <summary>
        /// Street
        /// </summary>
        [XmlElement("Street")]
        public string Street { get; set; }

        /// <summary>
        /// Principal
        /// </summary>
        [XmlElement("Mol")]
        public string Principal { get; set; }

        /// <summary>
        /// Check if company is eligible for VAT accounting
        /// </summary>
        [XmlElement("IsVatRegistered")]
        public bool? IsVatRegistered { get; set; }

        /// <summary>
        /// Attributes
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] OtherAttributes { get; set; }

        /// <summary>
        /// Elements
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] OtherElements { get; set; }

        /// <summary>
        /// Service endpoint
        /// </summary>
        [XmlIgnore]
        internal override string EndPoint => "/CompanyInfoService/CompanyInfo";

        #endregion
    }
}
