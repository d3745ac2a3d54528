/*
 * Serializes as a Partners root holding one Partner element per entry, with no wrapping element;
 * the constructor supplies an empty list so callers can add directly.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Partners model.
    /// </summary>
    [Serializable]
    [XmlRoot("Partners")]
    public class PartnersModel
    {
        public PartnersModel()
        {
            // Create Partner list
            Partners = new List<PartnerFields>();
        }

        [XmlElement("Partner")]
        public List<PartnerFields> Partners { get; set; }
    }
}
