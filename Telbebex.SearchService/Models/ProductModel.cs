/*
 * Maps one "Good" XML element onto typed properties. Search.GetInfo<ProductModel> posts to its
 * EndPoint and deserializes the reply into it, and ProductsModel holds a list of these.
 */
namespace Telbebex.SearchService.Models
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    using Telbebex.CommonLibrary.Enums;

    /// <summary>
    /// Product data model
    /// </summary>
    [Serializable]
    [XmlRoot("Good")]
    public class ProductModel : SearchableModel
    {
        #region Properties

        /// <summary>
        /// Filled from the "Name" child element.
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Filled from the "Measure" element and kept as raw text.
        /// </summary>
        [XmlElement("Measure")]
        public string Measure { get; set; }

        /// <summary>
        /// Holds the code as plain text, separate from the typed LanguageName below.
        /// </summary>
        [XmlElement("LanguageCode")]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Language ID
        /// </summary>
        [XmlElement("LanguageName")]
        public ELanguages LanguageName { get; set; }

        /// <summary>
        /// Barcode
        /// </summary>
        [XmlElement("Barcode")]
        public ulong Barcode { get; set; }

        /// <summary>
        /// Rating
        /// </summary>
        [XmlElement("Rating")]
        public int Rating { get; set; }

        /// <summary>
        /// XmlSerializer places attributes that match no property here.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] OtherAttribute { get; set; }

        /// <summary>
        /// Child elements that match no property land here instead of being dropped.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] OtherElement { get; set; }

        /// <summary>
        /// Service path
        /// </summary>
        [XmlIgnore]
        internal override string EndPoint => "/ProductMetadataSharingService/GetSingle";

        #endregion
    }
}
