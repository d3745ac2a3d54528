/*
 * Serializes as an ItemGroups root holding one ItemGroup element per group directly beneath it;
 * the constructor starts with an empty list so callers can add at once.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Products groups model.
    /// </summary>
    [Serializable]
    [XmlRoot("ItemGroups")]
    public class ProductsGroupsModel
    {
        public ProductsGroupsModel()
        {
            ProductsGroups = new List<ProductGroupFields>();
        }

        [XmlElement("ItemGroup")]
        public List<ProductGroupFields> ProductsGroups { get; set; }
    }
}
