/*
 * Holds one audit report that is serialized to XML under an audit root, with the shop identity,
 * reporting month and year, creation date, and the operation and refund lists. The constructor
 * creates the month, year and date formatter objects once. The setters copy new values into those
 * objects through SetNewValue instead of replacing them, so the formatting set up in the
 * constructor stays. Month and Year throw on out-of-range values when they are set, while
 * CheckData later returns the first missing or invalid field as an exception instead of throwing
 * it.
 */
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.Auditor
{
    [Serializable]
    [XmlRoot("audit")]
    public class AuditorModel
    {
        private XmlSerializerULong month;
        private XmlSerializerULong year;
        private XmlSerializerDateTime creationDate;

        /// <summary>
        /// These objects must exist before any setter runs, because the CreationDate, Month and
        /// Year setters call SetNewValue on them. The two lists start empty so items can be added
        /// to them directly.
        /// </summary>
        public AuditorModel()
        {
            month = new ULongToStringFormat(2);
            year = new ULongToStringFormat(4);
            creationDate = new DateTimeToStringFormat("yyyy-MM-dd");
            Operations = new List<Operation>();
            Refunds = new List<Refund>();
        }

        [XmlElement("eik")]
        public string TaxNumber { get; set; }

        [XmlElement("e_shop_n")]
        public string UniqueShopNumber { get; set; }

        [XmlElement("e_shop_type")]
        public XmlSerializerEOnlineShopType ShopType { get; set; }

        [XmlElement("domain_name")]
        public string DomainName { get; set; }

        [XmlElement("creation_date")]
        public XmlSerializerDateTime CreationDate 
        {
            get => creationDate;
            set => creationDate.SetNewValue(value);
        }

        [XmlElement("mon")]
        public XmlSerializerULong Month
        {
            get => month;
            set
            {
                // The cast needs the incoming value to be a ULongToStringFormat. For example, 0 or
                // 13 throws, while 12 is copied into the existing month object.
                ulong tmp = ((ULongToStringFormat)value).Value;
                if ((tmp >= 1) && (tmp <= 12))
                {
                    month.SetNewValue(value);
                }
                else
                {
                    throw new Exception("Incorrect value!!! It must be only from 1 to 12.");
                }
            }
        }

        [XmlElement("god")]
        public XmlSerializerULong Year
        {
            get => year;
            set
            {
                ulong tmp = ((ULongToStringFormat)value).Value;
                if (tmp >= 2020)
                {
                    year.SetNewValue(value);
                }
                else
                {
                    throw new Exception("Incorrect value!!! It must be equal or upper 2020.");
                }
            }
        }

        [XmlArray("order")]
        [XmlArrayItem("orderenum")]
        public List<Operation> Operations { get; set; }

        [XmlElement("r_ord")]
        public int CountReturn { get; set; }

        [XmlArray("rorder")]
        [XmlArrayItem("rorderenum")]
        public List<Refund> Refunds { get; set; }

        [XmlElement("r_total")]
        public XmlSerializerDecimal TotalSumRefund { get; set; }

        /// <summary>
        /// Returns the exception for the first check that fails, in the order shop number, shop
        /// type, domain, tax number, year, or returns null when every check passes.
        /// </summary>
        public Exception CheckData()
        {
            if (string.IsNullOrEmpty(this.UniqueShopNumber))
            {
                return new UniqueOnlineShopNumberIsEmptyException();
            }

            // Enum.IsDefined passes only values that match a named EOnlineShopTypes member.
            if (!Enum.IsDefined(typeof(EOnlineShopTypes), (EOnlineShopTypes)this.ShopType))
            {
                return new InvalidOnlineShopTypeException();
            }

            if (string.IsNullOrEmpty(this.DomainName))
            {
                return new DomainNameIsEmptyException();
            }

            if (string.IsNullOrEmpty(TaxNumber))
            {
                return new TaxNumberIsEmptyException();
            }

            if ((ulong)Year < 2020)
            {
                return new NotSupportedBeforeThisYearException();
            }              

            return null;
        }
    }
}
