using Telbebex.CommonLibrary.CustomTypes;
using System;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Остаток товара
    /// </summary>
    [Serializable()]
    public class BalanceModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public BalanceModel()
        {
            // A value of -1 means the balance is not tied to any object, batch or position in a
            // batch; the exchange validation skips references below zero.
            ObjectId = -1;
            BatchId = -1;
            BatchOrder = -1;
        }

        /// <summary>
        /// Код объекта
        /// </summary>
        [XmlElement("ObjectId")]
        public XmlSerializerNullableInt ObjectId { get; set; }

        /// <summary>
        /// Код товара
        /// </summary>
        [XmlElement("ProductId")]
        public int ProductId { get; set; }

        /// <summary>
        /// Количество
        /// </summary>
        [XmlElement("Quantity")]
        public double Quantity { get; set; }

        /// <summary>
        /// Цена
        /// </summary>
        [XmlElement("Price")]
        public decimal Price { get; set; }

        /// <summary>
        /// Код партии
        /// </summary>
        [XmlElement("BatchId")]
        public XmlSerializerNullableInt BatchId { get; set; }

        /// <summary>
        /// Порядковый номер товара в партии
        /// </summary>
        [XmlElement("BatchOrder")]
        public XmlSerializerNullableInt BatchOrder { get; set; }

        /// <summary>
        /// Корректность заполнения данных
        /// </summary>
        public bool CheckData()
        {
            // A price of zero is accepted, and the quantity is not checked at all, so zero or
            // negative stock passes validation.
            return ProductId > 0
                && Price >= decimal.Zero;
        }
    }
}
