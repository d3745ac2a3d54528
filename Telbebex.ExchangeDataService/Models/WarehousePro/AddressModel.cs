using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Адрес
    /// </summary>
    [Serializable()]
    public class AddressModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public AddressModel()
        {
            // Region is optional and defaults to empty so that it serializes as an empty element
            // instead of being left out.
            Region = string.Empty;
        }

        /// <summary>
        /// Страна
        /// </summary>
        [XmlElement("Country")]
        public string Country { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [XmlElement("City")]
        public string City { get; set; }

        /// <summary>
        /// Область
        /// </summary>
        [XmlElement("Region")]
        public string Region { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [XmlElement("Address")]
        public string Address { get; set; }

        /// <summary>
        /// Корректность заполнения данных
        /// </summary>
        public bool CheckData()
        {
            // Only the city and the street address are required; country and region are not
            // checked.
            return (!string.IsNullOrEmpty(City))
                && (!string.IsNullOrEmpty(Address));
        }
    }
}
