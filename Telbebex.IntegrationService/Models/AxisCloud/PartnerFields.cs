/*
 * Describes one partner record for XML exchange. The constructor fills every property, so a fresh
 * instance serializes as a complete element. Enum-valued and flag properties are held in custom
 * serializer types, and the constructor fills them from plain enum and bool values through their
 * implicit conversions.
 */
using System;
using System.Xml.Serialization;

using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.IntegrationService.CustomTypes;

using XmlSerializerBool = Telbebex.CommonLibrary.CustomTypes.XmlSerializerBool;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Partner fields data.
    /// </summary>
    [Serializable]
    public class PartnerFields
    {
        public PartnerFields()
        {
            Id = 0;
            Name = string.Empty;
            Code = string.Empty;
            PriceGroupId = EPriceGroups.PriceGroupA;
            CardNumber = string.Empty;
            Discount = 0.0F;
            Type = EPartnerTypes.Customer;
            // Cash as the default payment method is written through XmlSerializerEPaymentType as
            // code "1".
            PrefferedPaymentMethodId = EPaymentTypes.Cash;
            Deleted = false;
        }

        [XmlElement("id")]
        public int Id { get; set; }

        /// <summary>
        /// The partner name travels in the element named "Company", not "Name".
        /// </summary>
        [XmlElement("Company")]
        public string Name { get; set; }

        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("PriceGroup")]
        public XmlSerializerEPriceGroups PriceGroupId { get; set; }

        [XmlElement("CardNumber")]
        public string CardNumber { get; set; }

        [XmlElement("Discount")]
        public float Discount { get; set; }

        [XmlElement("Type")]
        public XmlSerializerEPartnerType Type { get; set; }

        [XmlElement("PrefferedPaymentMethodId")]
        public XmlSerializerEPaymentType PrefferedPaymentMethodId { get; set; }

        [XmlElement("Deleted")]
        public XmlSerializerBool Deleted { get; set; }
    }
}
