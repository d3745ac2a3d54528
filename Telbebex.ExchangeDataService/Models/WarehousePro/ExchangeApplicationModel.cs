using Telbebex.CommonLibrary.Helpers;
using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Параметры приложения
    /// </summary>
    [Serializable()]
    public class ExchangeApplicationModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ExchangeApplicationModel()
        {

        }

        /// <summary>
        /// Наименование приложения
        /// </summary>
        [XmlElement("ApplicationName")]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Ключ доступа
        /// </summary>
        [XmlElement("ApplicationKey")]
        public string ApplicationKey { get; set; }

		/// <summary>
		/// Корректность заполнения данных
		/// </summary>
        public bool CheckData()
        {
            // Both the application name and the access key must be non-empty.
            return (!string.IsNullOrEmpty(ApplicationName))
                && (!string.IsNullOrEmpty(ApplicationKey));
        }
    }
}
