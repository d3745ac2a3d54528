/*
 * Holds one product group as id, path and name, serialized as child elements named id, Path and
 * Name.
 */
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Product group fields data.
    /// </summary>
    [Serializable]
    public class ProductGroupFields
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("Path")]
        public string Path { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }
    }
}
