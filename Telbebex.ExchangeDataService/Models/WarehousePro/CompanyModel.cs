using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Контрагент
    /// </summary>
    [Serializable()]
    public class CompanyModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public CompanyModel()
        {
            // These optional contact fields default to empty so they serialize as empty elements.
            Code = string.Empty;
            Phone = string.Empty;
            Fax = string.Empty;
            EMail = string.Empty;
            Note = string.Empty;
        }

        /// <summary>
        /// Наименование
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Код
        /// </summary>
        [XmlElement("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Представитель контрагента
        /// </summary>
        [XmlElement("Principal")]
        public string Principal { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [XmlElement("Registration")]
        public AddressModel Address { get; set; }

        /// <summary>
        /// Телефон
        /// </summary>
        [XmlElement("Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Факс
        /// </summary>
        [XmlElement("Fax")]
        public string Fax { get; set; }

        /// <summary>
        /// E-mail адрес
        /// </summary>
        [XmlElement("Email")]
        public string EMail { get; set; }

        /// <summary>
        /// Налоговый номер
        /// </summary>
        [XmlElement("TaxNumber")]
        public string TaxNumber { get; set; }

        /// <summary>
        /// НДС Номер
        /// </summary>
        [XmlElement("VATNumber")]
        public string VATNumber { get; set; }

        /// <summary>
        /// Реквизиты банка
        /// </summary>
        [XmlElement("BankAccount")]
        public BankDataModel BankAccount { get; set; }

        /// <summary>
        /// Примечание
        /// </summary>
        [XmlElement("Note")]
        public string Note { get; set; }

		/// <summary>
		/// Корректность заполнения данных
		/// </summary>
		public virtual bool CheckData()
        {
            // A missing Address makes the data incorrect.
            // BankAccount, Code and the contact fields are not validated.
            return (!string.IsNullOrEmpty(Name))
                && (!string.IsNullOrEmpty(Principal))
                && (!string.IsNullOrEmpty(TaxNumber))
                && (!string.IsNullOrEmpty(VATNumber))
                && (Address != null && Address.CheckData());
        }
    }
}
