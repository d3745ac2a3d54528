/*
 * Serializes as a PaymentTypes root with one PaymentType element per entry; because the list's
 * setter is private, callers fill the list the constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("PaymentTypes")]
    public class PaymentButtonsModel
    {
        public PaymentButtonsModel()
        {
            PaymentTypes = new List<PaymentTypeFields>();
        }

        [XmlElement("PaymentType")]
        public List<PaymentTypeFields> PaymentTypes { get; private set; }
    }
}
