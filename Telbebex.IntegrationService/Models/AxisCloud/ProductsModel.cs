/*
 * Serializes as an Items root with one Item element per product; the constructor starts an empty
 * list ready for adding.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Products model.
    /// </summary>
    [Serializable]
    [XmlRoot("Items")]
    public class ProductsModel
    {
        public ProductsModel()
        {
            Products = new List<ProductFields>();
        }

        [XmlElement("Item")]
        public List<ProductFields> Products { get; set; }
    }
}
