/*
 * Refund counterpart of the payment-method XML wrapper, converting implicitly to and from the
 * payment enum and reading and writing numeric codes. It knows only codes 1 credit, 2 debit and 3
 * cash, and writes every other method as 4. Any other integer it reads becomes Another, while
 * non-numeric text throws.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.CustomTypes;

namespace Telbebex.ExchangeDataService.CustomTypes
{
    public class XmlSerializerEPaymentType_Refund : IXmlSerializable
    {
        private EPaymentTypes paymentMethod;


        public static implicit operator EPaymentTypes(XmlSerializerEPaymentType_Refund ePaymentType_Auditor_Refund) => ePaymentType_Auditor_Refund.paymentMethod;

        public static implicit operator XmlSerializerEPaymentType_Refund (EPaymentTypes ePayment) => new XmlSerializerEPaymentType_Refund {paymentMethod = ePayment};

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            if (int.TryParse(reader.ReadElementContentAsString().ToLowerInvariant(), out int payment))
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
                    // Any other integer, such as 0, 4, 5 or a negative number, is read as Another,
                    // so no enum check is done here.
                    default:
                        this.paymentMethod = EPaymentTypes.Another;
                        break;
                }
            }
            else
            {
                // Empty or non-numeric element text aborts deserialization instead of picking a
                // default.
                throw new Exception("Incorrect payment data!!!");
            }
        } 

        public void WriteXml(XmlWriter writer)
        {
            switch (this.paymentMethod)
            {
                case EPaymentTypes.Cash:
                    writer.WriteString("3");
                    break;
                case EPaymentTypes.Debit:
                    writer.WriteString("2");
                    break;
                case EPaymentTypes.Credit:
                    writer.WriteString("1");
                    break;
                // Another, the transfer method and any other value are all written as 4, and
                // reading 4 back gives Another.
                default:
                    writer.WriteString("4");
                    break;
            }
        } 
    }
}
