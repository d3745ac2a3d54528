/*
 * Wraps a payment-method enum value so XmlSerializer can read and write it as a numeric code: 1
 * credit, 2 debit, 3 cash, 4 transfer to financial transaction, 5 another. Implicit conversions in
 * both directions let model properties be assigned from the enum and read back as it. ReadXml
 * parses the element text, and WriteXml writes only the code as text, because the serializer
 * writes the surrounding element itself.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.CustomTypes;

namespace Telbebex.ExchangeDataService.CustomTypes
{
    public class XmlSerializerEPaymentType : IXmlSerializable
    {
        private EPaymentTypes paymentMethod;


        /// <summary>
        /// The argument must not be null, since the operator reads its field directly.
        /// </summary>
        public static implicit operator EPaymentTypes(XmlSerializerEPaymentType ePaymentType_Auditor) => ePaymentType_Auditor.paymentMethod;

        public static implicit operator XmlSerializerEPaymentType (EPaymentTypes ePayment) => new XmlSerializerEPaymentType {paymentMethod = ePayment};

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            // Text that is not an integer, or an integer the enum does not define, falls back to
            // Cash instead of failing; for example "abc" gives Cash. A defined value with no case
            // below leaves the field unchanged.
            if (int.TryParse(reader.ReadElementContentAsString().ToLowerInvariant(), out int payment) && Enum.IsDefined(typeof(EPaymentTypes), payment))
            {
                switch (payment)
                {
                    case 1:
                        this.paymentMethod = EPaymentTypes.Credit;
                        break;
                    case 2:
                        this.paymentMethod = EPaymentTypes.Debit;
                        break;
                    case 3:
                        this.paymentMethod = EPaymentTypes.Cash;
                        break;
                    case 4:
                        this.paymentMethod = EPaymentTypes.ТransferTo_FinTransaction;
                        break;
                    case 5:
                        this.paymentMethod = EPaymentTypes.Another;
                        break;
                }
            }
            else
            {
                this.paymentMethod = EPaymentTypes.Cash;
            }
        } 

        public void WriteXml(XmlWriter writer)
        {
            switch (this.paymentMethod)
            {
                case EPaymentTypes.Cash:
                    writer.WriteString("3");
                    break;
                case EPaymentTypes.Credit:
                    writer.WriteString("1");
                    break;
                case EPaymentTypes.Debit:
                    writer.WriteString("2");
                    break;
                case EPaymentTypes.ТransferTo_FinTransaction:
                    writer.WriteString("4");
                    break;
                // Every value besides the four cases above, Another included, is written as 5.
                default:
                    writer.WriteString("5");
                    break;
            }
        } 
    }
}
