/*
 * XML shape of one audit operation: order and document numbers and dates, a list of goods lines,
 * subtotal, discount, VAT and grand total, plus payment method and terminal, transaction and
 * provider identifiers. Number and date fields are backed by formatting wrappers built in the
 * constructor, and their setters pass each incoming value to SetNewValue on the existing wrapper
 * instead of replacing it. The grand total is checked against subtotal plus VAT when it is set, so
 * Sum and VATSum must be assigned before TotalSum.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.ExchangeDataService.CustomTypes;

namespace Telbebex.ExchangeDataService.Models.Auditor
{
    [Serializable]
    public class Operation
    {
        private XmlSerializerULong acct;
        private XmlSerializerULong documentNumber;
        private XmlSerializerDateTime acctDate;
        private XmlSerializerDateTime documentDate;
        private XmlSerializerDecimal totalSum;

        public Operation()
        {
            // Number wrappers are created with the argument 10 and date wrappers with the
            // yyyy-MM-dd pattern. The total starts at zero through the decimal wrapper's implicit
            // conversion, and Products starts empty so goods can be added without a null check.
            this.acct = new ULongToStringFormat(10);
            this.documentNumber = new ULongToStringFormat(10);
            this.acctDate = new DateTimeToStringFormat("yyyy-MM-dd");
            this.documentDate = new DateTimeToStringFormat("yyyy-MM-dd");
            this.totalSum = 0;
            this.Products = new List<Goods>();
        }

        [XmlElement("ord_n")]
        public XmlSerializerULong Acct
        {
            get { return this.acct; }
            set { this.acct.SetNewValue(value); }
        }

        [XmlElement("ord_d")]
        public XmlSerializerDateTime AcctDate
        {
            get { return this.acctDate; }
            set { this.acctDate.SetNewValue(value); }
        }

        [XmlElement("doc_n")]
        public XmlSerializerULong DocumentNumber
        {
            get { return this.documentNumber; }
            set { this.documentNumber.SetNewValue(value); }
        }

        [XmlElement("doc_date")]
        public XmlSerializerDateTime DocumentDate
        {
            get { return this.documentDate; }
            set { this.documentDate.SetNewValue(value); }
        }

        [XmlArray("art")]
        [XmlArrayItem("artenum")]
        public List<Goods> Products { get; set; }

        [XmlElement("ord_total1")]
        public XmlSerializerDecimal Sum { get; set; }

        [XmlElement("ord_disc")]
        public XmlSerializerDecimal Discount { get; set; }

        [XmlElement("ord_vat")]
        public XmlSerializerDecimal VATSum { get; set; }

        [XmlElement("ord_total2")]
        public XmlSerializerDecimal TotalSum
        {
            get { return this.totalSum; }
            set
            {
                // The value is accepted only if it equals Sum plus VATSum, with both sides rounded
                // to 2 decimals, and Discount plays no part in the check. For example, Sum 10.00
                // and VATSum 2.00 accept 12.001, which rounds to 12.00, but 12.01 throws. During
                // deserialization, ord_total1 and ord_vat must appear before ord_total2 in the
                // XML, because XmlSerializer sets properties in the order it reads their elements.
                if (Math.Round((decimal)this.Sum + (decimal)this.VATSum, 2) == Math.Round((decimal)value, 2))
                {
                    this.totalSum = value;
                }
                else
                {
                    throw new Exception("Incorrect value!!! Must be " + this.Sum?.ToString() + this.VATSum?.ToString());
                }
            }
        }

        [XmlElement("paym")]
        public XmlSerializerEPaymentType PaymentMethod { get; set; }

        [XmlElement("pos_n")]
        public string VirtualPOSNumber { get; set; }

        [XmlElement("trans_n")]
        public string FinancialTransactionNumber { get; set; }

        [XmlElement("proc_id")]
        public string PaymentServiceProviderID { get; set; }
    }
}
