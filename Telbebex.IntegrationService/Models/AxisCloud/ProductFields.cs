using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Telbebex.CommonLibrary.CustomTypes;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Product fields data.
    /// </summary>
    [Serializable]
    public class ProductFields
    {
        /// <summary>
        /// PriceWithVAT is left null here, so it must be set before any price is read or the object
        /// is serialized.
        /// </summary>
        public ProductFields()
        {
            Id = 0;
            Name = string.Empty;
            VatGroupId = 0;
            VATValue = 0;
            // While this stays null, every price getter throws, because each one calls ClearPrice.
            PriceWithVAT = null;
            PriceIn = 0;
            WholeSalePrice = 0;
            RetailPrice = 0;
            Price1 = 0;
            Price2 = 0;
            Price3 = 0;
            Price4 = 0;
            Price5 = 0;
            Price6 = 0;
            Price7 = 0;
            Price8 = 0;

            GroupId = 0;
            GroupPath = string.Empty;
            Photo = string.Empty;
            Codes = new List<CodeFields>();
            Deleted = false;
        }

        /// <summary>
        /// Property for accessing the id field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("id")]
        public int Id { get; set; }

        /// <summary>
        /// Property for accessing the name field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Property for accessing the vat group id field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("VatGroup")]
        public int VatGroupId { get; set; }

        /// <summary>
        /// Property for accessing the vat value field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("TaxValue")]
        public double VATValue { get; set; }

        /// <summary>
        /// Property for accessing the price with vat boolean value field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlIgnore]
        public bool? PriceWithVAT
        {
            get
            {
                // This guard also fires during serialization, since XmlSerializer reads every
                // price property.
                if (priceWithVAT == null)
                {
                    throw new Exception("The PriceWithVat property has not been initialized!!!");
                }

                return priceWithVAT;
            }

            set
            {
                priceWithVAT = value;
            }
        }

        private bool? priceWithVAT;

        /// <summary>
        /// Property for accessing the price in field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceIn")]
        public double PriceIn
        {
            get
            {
                // All prices are returned net of VAT when PriceWithVAT is true; the stored field
                // keeps the raw value.
                return ClearPrice(priceIn);
            }

            set
            {
                priceIn = value;
            }
        }

        private double priceIn;

        /// <summary>
        /// Property for accessing the wholesale price field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut1")]
        public double WholeSalePrice
        {
            get
            {
                return ClearPrice(wholeSalePrice);
            }

            set
            {
                wholeSalePrice = value;
            }
        }

        private double wholeSalePrice;

        /// <summary>
        /// Property for accessing the retail price field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut2")]
        public double RetailPrice
        {
            get
            {
                return ClearPrice(retailPrice);
            }

            set
            {
                retailPrice = value;
            }
        }

        private double retailPrice;

        /// <summary>
        /// Property for accessing the price 1 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut3")]
        public double Price1
        {
            get
            {
                return ClearPrice(price1);
            }

            set
            {
                price1 = value;
            }
        }

        private double price1;

        /// <summary>
        /// Property for accessing the price 2 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut4")]
        public double Price2
        {
            get
            {
                return ClearPrice(price2);
            }

            set
            {
                price2 = value;
            }
        }

        private double price2;

        /// <summary>
        /// Property for accessing the price 3 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut5")]
        public double Price3
        {
            get
            {
                return ClearPrice(price3);
            }

            set
            {
                price3 = value;
            }
        }

        private double price3;

        /// <summary>
        /// Property for accessing the price 4 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut6")]
        public double Price4
        {
            get
            {
                return ClearPrice(price4);
            }

            set
            {
                price4 = value;
            }
        }

        private double price4;

        /// <summary>
        /// Property for accessing the price 5 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut7")]
        public double Price5
        {
            get
            {
                return ClearPrice(price5);
            }

            set
            {
                price5 = value;
            }
        }

        private double price5;

        /// <summary>
        /// Property for accessing the price 6 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut8")]
        public double Price6
        {
            get
            {
                return ClearPrice(price6);
            }

            set
            {
                price6 = value;
            }
        }

        private double price6;

        /// <summary>
        /// Property for accessing the price 7 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut9")]
        public double Price7
        {
            get
            {
                return ClearPrice(price7);
            }

            set
            {
                price7 = value;
            }
        }

        private double price7;

        /// <summary>
        /// Property for accessing the price 8 field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("PriceOut10")]
        public double Price8
        {
            get
            {
                return ClearPrice(price8);
            }

            set
            {
                price8 = value;
            }
        }

        private double price8;

        /// <summary>
        /// Property for accessing the group id field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("GroupId")]
        public int GroupId { get; set; }

        /// <summary>
        /// Property for accessing the group path field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("GroupPath")]
        public string GroupPath { get; set; }

        /// <summary>
        /// Property for accessing the photo field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("Photo")]
        public string Photo { get; set; }

        /// <summary>
        /// Property for accessing the codes list.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlArray("Codes")]
        [XmlArrayItem("ItemCode")]
        public List<CodeFields> Codes { get; set; }

        /// <summary>
        /// Property for accessing the delete option.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("Deleted")]
        public XmlSerializerBool Deleted { get; set; }

        /// <summary>
        /// Method for clearing price from int VAT.
        /// <para>
        /// Returns the new price.
        /// </para>
        /// </summary>
        /// <param name="price">
        /// Price.
        /// </param>
        private double ClearPrice(double price)
        {
            // The price getters call this method, so it reads PriceWithVAT first and throws if
            // that has not been set.
            if (PriceWithVAT == true)
            {
                // VATValue is a percent; for example, a price of 120 with VATValue 20 gives 120 /
                // 1.2 = 100.
                return price / (1 + VATValue / 100);

            }
            else
            {
                // When PriceWithVAT is false, the stored price is returned unchanged.
                return price;
            }
        }
    }
}
