using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Документ
    /// </summary>
    [Serializable()]
    public class DocumentModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentModel()
        {
            // The document date uses the day.month.year format.
            documentDate = (XmlSerializerDateTime)new DateTimeToStringFormat("dd.MM.yyyy");
        }

        /// <summary>
        /// Номер документа
        /// </summary>
        [XmlElement("DocumentNumber")]
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Дата документа
        /// </summary>
        XmlSerializerDateTime documentDate;

        /// <summary>
        /// Дата документа
        /// </summary>
        [XmlElement("DocumentDate")]
        public XmlSerializerDateTime DocumentDate
        {
            get { return documentDate; }
            // The setter copies the value into the existing object, so the format set in the
            // constructor is kept.
            set { documentDate.SetNewValue(value); }
        }

        /// <summary>
        /// Тип документа
        /// </summary>
        [XmlElement("DocumentType")]
        public XmlSerializerEDocumentTypes DocumentType { get; set; }

        /// <summary>
        /// Наименование контрагента-получателя
        /// </summary>
        [XmlElement("RecipientName")]
        public string RecipientName { get; set; }

        /// <summary>
        /// Налоговый номер получателя
        /// </summary>
        [XmlElement("RecipientTaxNumber")]
        public string RecipientTaxNumber { get; set; }

        /// <summary>
        /// Сотрудник, создавший документ
        /// </summary>
        [XmlElement("DocumentCreatorName")]
        public string DocumentCreatorName { get; set; }


        /// <summary>
        /// Причина сделки
        /// </summary>
        [XmlElement("DealReason")]
        public string DealReason { get; set; }

        /// <summary>
        /// Основание сделки
        /// </summary>
        [XmlElement("DealDescription")]
        public string DealDescription { get; set; }

        /// <summary>
        /// Место сделки
        /// </summary>
        [XmlElement("DealPlace")]
        public string DealPlace { get; set; }

		/// <summary>
		/// Корректность заполнения данных
		/// </summary>
		public bool CheckData()
        {
            // Every field is required. The document type must map to a defined EDocumentTypes
            // member, so an unknown numeric type is rejected.
            return ((!string.IsNullOrEmpty(DocumentNumber)))
                && ((DateTime)DocumentDate != default(DateTime))
                && (Enum.IsDefined(typeof(EDocumentTypes), (EDocumentTypes)DocumentType))
                && (!string.IsNullOrEmpty(RecipientName))
                && (!string.IsNullOrEmpty(RecipientTaxNumber))
                && (!string.IsNullOrEmpty(DocumentCreatorName))
                && (!string.IsNullOrEmpty(DealReason))
                && (!string.IsNullOrEmpty(DealDescription))
                && (!string.IsNullOrEmpty(DealPlace));
        }
    }
}
