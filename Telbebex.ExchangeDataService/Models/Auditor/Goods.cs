/*
 * XML shape of one goods line in an audit operation: name, quantity, price, VAT rate, VAT amount
 * and line sum, each mapped to a fixed element name. Decimal values use the shared decimal wrapper
 * type, and only the VAT rate is checked when it is assigned.
 */
using System;
using System.Xml.Serialization;
using Telbebex.CommonLibrary.CustomTypes;

namespace Telbebex.ExchangeDataService.Models.Auditor
{
    [Serializable]
    public class Goods
    {
        private uint vATRate;

        [XmlElement("art_name")]
        public string Name { get; set; }

        [XmlElement("art_quant")]
        public XmlSerializerDecimal Quantity { get; set; }

        [XmlElement("art_price")]
        public XmlSerializerDecimal Price { get; set; }

        [XmlElement("art_vat_rate")]
        public uint VATRate
        {
            get { return this.vATRate; }
            set
            {
                // Whole rates from 0 to 99 are accepted, and 100 or more throws, so deserializing
                // a line with art_vat_rate 100 fails.
                if (value < 100)
                {
                    this.vATRate = value;
                }
                else
                {
                    throw new Exception("Incorrect value!!! It must be between 0 and 99.99.");
                }
            }
        }

        [XmlElement("art_vat")]
        public XmlSerializerDecimal TotalVATValue { get; set; }

        [XmlElement("art_sum")]
        public XmlSerializerDecimal Sum { get; set; }
    }
}
