/*
 * Carries an EPaymentTypes value through XML as a number from 1 to 9, so payment methods on the
 * wire use fixed codes rather than the enum's own names or values. Implicit conversions let models
 * assign and read it as EPaymentTypes. ReadXml and WriteXml translate between code and member with
 * two matching switches, so a change to one switch needs the same change in the other.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

using Telbebex.CommonLibrary.Enums;

namespace Telbebex.IntegrationService.CustomTypes
{
    /// <summary>
    /// Custom AxisCloud enum payment method type.
    /// </summary>
    public class XmlSerializerEPaymentType : IXmlSerializable
    {
        /// <summary>
        /// Reads the stored member back out; the argument must not be null, since this is a class
        /// and the conversion dereferences it.
        /// </summary>
        public static implicit operator EPaymentTypes(XmlSerializerEPaymentType eAxisCloudPaymentMethod)
        {
            return eAxisCloudPaymentMethod.paymentMethod;
        }

        public static implicit operator XmlSerializerEPaymentType(EPaymentTypes ePayment)
        {
            return new XmlSerializerEPaymentType()
            {
                paymentMethod = ePayment
            };
        }

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The text must parse as an integer and also be a defined EPaymentTypes value before
            // the code table is consulted; otherwise the method falls to Cash.
            if (int.TryParse(reader.ReadElementContentAsString().ToLowerInvariant(), out int result)
                && Enum.IsDefined(typeof(EPaymentTypes), result))
            {
                // Maps the wire code to a member, for example "6" becomes BankTransfer and "9"
                // becomes OwnAccountTransfer.
                switch (result)
                {
                    case 1:
                        paymentMethod = EPaymentTypes.Cash;
                        break;

                    case 2:
                        paymentMethod = EPaymentTypes.Card;
                        break;

                    case 3:
                        paymentMethod = EPaymentTypes.Check;
                        break;

                    case 4:
                        paymentMethod = EPaymentTypes.Coupon;
                        break;

                    case 5:
                        paymentMethod = EPaymentTypes.OnCredit;
                        break;

                    case 6:
                        paymentMethod = EPaymentTypes.BankTransfer;
                        break;

                    case 7:
                        paymentMethod = EPaymentTypes.PayingCash;
                        break;

                    case 8:
                        paymentMethod = EPaymentTypes.Extern;
                        break;

                    case 9:
                        paymentMethod = EPaymentTypes.OwnAccountTransfer;
                        break;

                    // Defined values outside 1 to 9 also end up as Cash.
                    default:
                        paymentMethod = EPaymentTypes.Cash;
                        break;
                }
            }
            else
            {
                paymentMethod = EPaymentTypes.Cash;
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Starts at 0, so any member not listed in the switch is written as "0", which ReadXml
            // turns back into Cash.
            int paymentNumber = 0;

            switch (paymentMethod)
            {
                case EPaymentTypes.Cash:
                    paymentNumber = 1;
                    break;

                case EPaymentTypes.Card:
                    paymentNumber = 2;
                    break;

                case EPaymentTypes.Check:
                    paymentNumber = 3;
                    break;

                case EPaymentTypes.Coupon:
                    paymentNumber = 4;
                    break;

                case EPaymentTypes.OnCredit:
                    paymentNumber = 5;
                    break;

                case EPaymentTypes.BankTransfer:
                    paymentNumber = 6;
                    break;

                case EPaymentTypes.PayingCash:
                    paymentNumber = 7;
                    break;

                case EPaymentTypes.Extern:
                    paymentNumber = 8;
                    break;

                case EPaymentTypes.OwnAccountTransfer:
                    paymentNumber = 9;
                    break;
            }

            writer.WriteString(paymentNumber.ToString());
        }

        #endregion

        /// <summary>
        /// Holds the enum's zero value until a conversion or ReadXml sets it.
        /// </summary>
        private EPaymentTypes paymentMethod;
    }
}
