/*
 * Reads a fiscal device reply with a status, serial number and last sale number. Its root is
 * "ROOT" in capitals, and because XML names are case-sensitive it matches only that spelling, not
 * the "Root" used by the other models.
 */
using Telbebex.IntegrationService.Enums.AxisCloud;
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("ROOT")]
    public class FiscalDeviceDataModel
    {
        [XmlElement("STATUS")]
        public EResponceStatus Status { get; set; }

        [XmlElement("SN")]
        public string SerialNumber { get; set; }

        [XmlElement("LastNr")]
        public long LastSaleNumber { get; set; }
    }
}
