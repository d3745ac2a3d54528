/*
 * Describes one payment button for XML exchange; the constructor defaults it to a Cash sale, so an
 * unfilled instance still serializes every element.
 */
using System;
using System.Xml.Serialization;

using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.IntegrationService.CustomTypes;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Payment type fields data.
    /// </summary>
    [Serializable]
    public class PaymentTypeFields
    {
        public PaymentTypeFields()
        {
            Id = 0;
            // The name defaults to the enum member's own name, "Cash", while the PaymentMethod
            // element carries the numeric code.
            PaymentName = EPaymentTypes.Cash.ToString();
            PaymentMethod = EPaymentTypes.Cash;
            FiscalMode = EFiscalModes.Sale;
        }

        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("Name")]
        public string PaymentName { get; set; }

        [XmlElement("PaymentMethod")]
        public XmlSerializerEPaymentType PaymentMethod { get; set; }

        [XmlElement("FiscalMode")]
        public XmlSerializerEFiscalMode FiscalMode { get; set; }
    }
}
