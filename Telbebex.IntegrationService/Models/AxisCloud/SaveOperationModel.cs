/*
 * Forms a reply under a Root element carrying a status, an operation id, an account number, a UNP
 * value and an error description.
 */
using System;
using System.Xml.Serialization;

using Telbebex.IntegrationService.Enums.AxisCloud;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Save operation model.
    /// </summary>
    [Serializable]
    [XmlRoot("Root")]
    public class SaveOperationModel
    {
        /// <summary>
        /// Written by member name, SUCCESS or ERROR, as XmlSerializer does for plain enums.
        /// </summary>
        [XmlElement("Status")]
        public EResponceStatus Status { get; set; }

        [XmlElement("OPERATION_ID")]
        public long OperationId { get; set; }

        [XmlElement("Acct")]
        public long AcctNumber { get; set; }

        [XmlElement("UNP")]
        public string USN { get; set; }

        [XmlElement("ERROR_DESCRIPTION")]
        public string ErrorDescription { get; set; }
    }
}
