/*
 * Maps one operation to XML under "Root"/"Operation". OperationFields holds header values such as
 * company, object, partner, user, amounts, VAT flags and fiscal device, then Items and Payments as
 * wrapped arrays, and an ECReceipt element. The two dates live in format-aware wrappers that the
 * constructor creates and the setters update in place. The constructor also creates every child
 * collection and object, so none is null on a new instance.
 */
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("Root")]
    public class OperationModel
    {
        public OperationModel()
        {
            this.Operation = new OperationFields();
        }

        [XmlElement("Operation")]
        public OperationFields Operation { get; set; }
    }

    [Serializable]
    public class OperationFields
    {
        /// <summary>
        /// Both date wrappers get this format; its date parts are separated by colons, not dashes.
        /// </summary>
        const string xmlDateTimeFormat = "yyyy:MM:dd HH:mm:ss";
        private XmlSerializerDateTime dateOpened;
        private XmlSerializerDateTime dateIssued;

        /// <summary>
        /// The date wrappers must exist before anything assigns DateOpened or DateIssued, because
        /// those setters call into them. A setter reached with a null field would throw a
        /// NullReferenceException.
        /// </summary>
        public OperationFields()
        {
            dateOpened = new DateTimeToStringFormat(xmlDateTimeFormat);
            dateIssued = new DateTimeToStringFormat(xmlDateTimeFormat);
            Items = new List<OperationGoodsFields>();
            Payments = new List<PaymentFields>();
            ECReceipt = new ECReceiptFields();
        }

        [XmlElement("CompanyId")]
        public int CompanyId { get; set; }
        [XmlElement("id")]
        public int Id { get; set; }
        [XmlElement("DateOpened")]
        public XmlSerializerDateTime DateOpened
        {
            get { return dateOpened; }
            // The setter hands the value to the existing wrapper instead of replacing the field,
            // so the object built with xmlDateTimeFormat stays in place.
            set { dateOpened.SetNewValue(value); }
        }
        [XmlElement("DateIssued")]
        public XmlSerializerDateTime DateIssued
        {
            get { return dateIssued; }
            set { dateIssued.SetNewValue(value); }
        }
        [XmlElement("OperType")]
        public XmlSerializerEOperType OperType { get; set; }
        [XmlElement("ObjectId")]
        public int ObjectId { get; set; }
        [XmlElement("PartnerId")]
        public int PartnerId { get; set; }
        [XmlElement("UserId")]
        public int UserId { get; set; }
        [XmlElement("Amount")]
        public decimal Amount { get; set; }//without vat, discount and total
        [XmlElement("AmountVat")]
        public decimal AmountVat { get; set; }//only vat
        [XmlElement("PricesWithVat")]
        public XmlSerializerBool PricesWithVat { get; set; }
        [XmlElement("NullVat")]
        public int NullVat { get; set; }
        [XmlElement("IsVat")]
        public XmlSerializerBool IsVat { get; set; }
        [XmlElement("PaymentTypeId")]
        public int PaymentTypeId { get; set; }
        [XmlElement("FiscalDeviceSN")]
        public string FiscalDeviceSN { get; set; }
        [XmlElement("UNP")]
        public string USN { get; set; }
        /// <summary>
        /// XmlArray combined with XmlArrayItem nests the list: an "Items" element holds one "Item"
        /// per entry. Payments follows the same pattern.
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("Item")]
        public List<OperationGoodsFields> Items { get; set; }
        [XmlArray("Payments")]
        [XmlArrayItem("Payment")]
        public List<PaymentFields> Payments { get; set; }
        [XmlElement("ECReceipt")]
        public ECReceiptFields ECReceipt { get; set; }
    }

    /// <summary>
    /// One line of the operation. With no constructor, ProductName and Note stay null until they
    /// are set, and XmlSerializer then leaves them out of the XML.
    /// </summary>
    [Serializable]
    public class OperationGoodsFields
    {
        [XmlElement("ItemId")]
        public int ProductId { get; set; }
        [XmlElement("ItemName")]
        public string ProductName { get; set; }
        [XmlElement("Qtty")]
        public decimal Qtty { get; set; }
        /// <summary>
        /// Discount is double while Price and Qtty are decimal, so combining them in arithmetic
        /// needs an explicit conversion.
        /// </summary>
        [XmlElement("Discount")]
        public double Discount { get; set; }
        [XmlElement("Price")]
        public decimal Price { get; set; }
        [XmlElement("Note")]
        public string Note { get; set; }
    }

    [Serializable]
    public class PaymentFields
    {
        [XmlElement("PaymentId")]
        public int PaymentId { get; set; }
        [XmlElement("Amount")]
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Receipt data written as the "ECReceipt" element; TotalSum appears in it under the name
    /// "Total".
    /// </summary>
    [Serializable]
    public class ECReceiptFields
    {
        [XmlElement("Total")]
        public decimal TotalSum { get; set; }
        [XmlElement("ECRID")]
        public string ECRID { get; set; }
        [XmlElement("ReceiptID")]
        public int ReceiptID { get; set; }
        [XmlElement("ReceiptType")]
        public XmlSerializerEECCheckType ReceiptType { get; set; }
        [XmlElement("FMID")]
        public string FMID { get; set; }
    }
}
