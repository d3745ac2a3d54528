using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Банк контрагента
    /// </summary>
    [Serializable()]
    public class BankDataModel
    {
        /// <summary>
        /// Наименование банка
        /// </summary>
        [XmlElement("BankName")]
        public string BankName { get; set; }

        /// <summary>
        /// Реквизиты банка
        /// </summary>
        [XmlElement("BankBIC")]
        public string BankBIC { get; set; }

        /// <summary>
        /// Счет контрагента
        /// </summary>
        [XmlElement("CompanyIBAN")]
        public string CompanyIBAN { get; set; }

		/// <summary>
		/// Корректность заполнения данных
		/// </summary>
		public bool CheckData()
        {
            // All three bank fields are required, and an empty string fails the check just as null
            // does.
            return (!string.IsNullOrEmpty(BankName))
                && (!string.IsNullOrEmpty(BankBIC))
                && (!string.IsNullOrEmpty(CompanyIBAN));
        }
    }
}
