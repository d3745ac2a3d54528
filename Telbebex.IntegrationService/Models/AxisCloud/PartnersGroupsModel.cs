/*
 * Maps partner groups under a "PartnerGroups" root with repeated "PartnerGroup" elements; the
 * constructor starts the list empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("PartnerGroups")]
    public class PartnersGroupsModel
    {
        public PartnersGroupsModel()
        {
            this.PartnersGroups = new List<PartnerGroupFields>();
        }

        [XmlElement("PartnerGroup")]
        public List<PartnerGroupFields> PartnersGroups { get; set; }
    }
}
