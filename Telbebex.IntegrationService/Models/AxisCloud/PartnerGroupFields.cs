/*
 * Holds one partner group as id, path and name, each serialized as a child element, with the id
 * element named in lowercase.
 */
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Partner group fields data.
    /// </summary>
    [Serializable]
    public class PartnerGroupFields
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("Path")]
        public string Path { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }
    }
}
