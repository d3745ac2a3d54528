namespace Telbebex.SearchService.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Products data model
    /// </summary>
    [Serializable]
    [XmlRoot("ArrayOfGood")]
    public class ProductsModel : SearchableModel
    {
        /// <summary>
        /// Get NEW Instance
        /// </summary>
        public ProductsModel()
        {
            // A new instance starts with an empty list instead of null, so callers can enumerate
            // GoodsList without a null check. Each Good element maps straight into this list, with
            // no wrapping element.
            this.GoodsList = new List<ProductModel>();
        }

        #region Properties

        /// <summary>
        /// List of products
        /// </summary>
        [XmlElement("Good")]
        public List<ProductModel> GoodsList { get; set; }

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
        /// Service path
        /// </summary>
        internal override string EndPoint => "/ProductMetadataSharingService/Get";

        #endregion
    }
}
