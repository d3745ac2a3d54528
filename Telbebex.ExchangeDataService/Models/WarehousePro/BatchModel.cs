using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Helpers;
using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Партия товара
    /// </summary>
    [Serializable()]
    public class BatchModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public BatchModel()
        {
            // Both dates start as objects set to the day.month.year format so the XML text uses
            // that layout; a date that is never set keeps its default value and fails CheckData.
            productionDate = (XmlSerializerDateTime)new DateTimeToStringFormat("dd.MM.yyyy");
            endDate = (XmlSerializerDateTime)new DateTimeToStringFormat("dd.MM.yyyy");
        }

        /// <summary>
        /// Код партии
        /// </summary>
        [XmlElement("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Номер партии
        /// </summary>
        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Дата производства
        /// </summary>
        XmlSerializerDateTime productionDate;

        /// <summary>
        /// Дата производства
        /// </summary>
        [XmlElement("ProductionDate")]
        public XmlSerializerDateTime ProductionDate
        {
            // The setter copies the value into the existing object, so the format set in the
            // constructor is kept.
            get { return productionDate; }
            set { productionDate.SetNewValue(value); }
        }

        /// <summary>
        /// Дата окончания
        /// </summary>
        XmlSerializerDateTime endDate;

        /// <summary>
        /// Дата окончания
        /// </summary>
        [XmlElement("EndDate")]
        public XmlSerializerDateTime EndDate
        {
            get { return endDate; }
            set { endDate.SetNewValue(value); }
        }

        /// <summary>
        /// Местоположение
        /// </summary>
        [XmlElement("Location")]
        public string Location { get; set; }

		/// <summary>
		/// Корректность заполнения данных
		/// </summary>
		public bool CheckData()
        {
            // Any date left at its default (unset) makes the batch invalid.
            return (Id > 0)
                && (!string.IsNullOrEmpty(SerialNumber))
                && (!string.IsNullOrEmpty(Location))
                && ((DateTime)ProductionDate != default(DateTime))
                && ((DateTime)endDate != default(DateTime));
        }
    }
}
