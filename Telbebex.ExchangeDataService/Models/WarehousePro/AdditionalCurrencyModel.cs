using Telbebex.CommonLibrary.Helpers;
using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Дополнительная валюта
    /// </summary>
    [Serializable()]
    public class AdditionalCurrencyModel : MainCurrencyModel
    {
        /// <summary>
        /// Код валюты
        /// </summary>
        [XmlElement("Id")]
        public new int Id { get; set; }

        /// <summary>
        /// Курс обмена
        /// </summary>
        [XmlElement("ExchangeRate")]
        public double ExchangeRate { get; set; }

		/// <summary>
		/// Корректность заполнения данных
		/// </summary>
        public override bool CheckData()
        {
            // The id and the rate must both be positive in addition to the base currency checks,
            // so a zero rate, or one left at its default, is rejected.
            return base.CheckData()
                && (Id > 0)
                && (ExchangeRate > 0);
        }
    }
}
