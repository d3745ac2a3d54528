/*
 * Reads a login reply, which is a "Root" element holding only a Status value.
 */
using Telbebex.IntegrationService.Enums.AxisCloud;
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("Root")]
    public class LogInModel
    {
        [XmlElement("Status")]
        public EResponceStatus Status { get; set; }
    }
}
