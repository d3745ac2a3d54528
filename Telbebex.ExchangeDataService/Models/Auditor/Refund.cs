/*
 * XML shape of one refund: the refunded order number, refund amount, refund date and refund
 * payment method. The number and date are backed by formatting wrappers built in the constructor,
 * and their setters hand each new value to those wrappers. The payment type uses the
 * refund-specific wrapper, which reads unknown codes as Another and throws on non-numeric text.
 */
using System;
using System.Xml.Serialization;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.ExchangeDataService.CustomTypes;

namespace Telbebex.ExchangeDataService.Models.Auditor
{
    [Serializable]
    public class Refund
    {
        private XmlSerializerULong acct;
        private XmlSerializerDateTime dateRefund;

        public Refund()
        {
            this.acct = new ULongToStringFormat(10);
            this.dateRefund = new DateTimeToStringFormat("yyyy-MM-dd");
        }

        [XmlElement("r_ord_n")]
        public XmlSerializerULong Acct
        {
            get { return this.acct; }
            set { this.acct.SetNewValue(value); }
        }

        [XmlElement("r_amount")]
        public XmlSerializerDecimal TotalSumRefund { get; set; }

        [XmlElement("r_date")]
        public XmlSerializerDateTime DateRefund
        {
            get { return this.dateRefund; }
            set { this.dateRefund.SetNewValue(value); }
        }

        [XmlElement("r_paym")]
        public XmlSerializerEPaymentType_Refund PaymentType { get; set; }
    }
}
