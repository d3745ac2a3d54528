/*
 * Holds one VAT rate for XML serialization. CheckData accepts it only with a positive id, a
 * non-empty name and a rate from 0 up to but not including 100, so 20 passes and 100 fails.
 */
using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    [Serializable]
    public class VATModel
    {
        [XmlElement("Id")]
        public int Id { get; set; }

        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Rate")]
        public double Rate{ get; set; }

        public bool CheckData()
        {
            return Id > 0 && !string.IsNullOrEmpty(Name) && Rate >= 0 && Rate < 100;
        }                
    }
}
