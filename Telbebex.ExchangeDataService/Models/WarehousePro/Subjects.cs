/*
 * Defines the XML-serializable models for a warehouse data exchange and checks them before use.
 * Subjects is the root document, and each section of it is optional. OperationModel describes one
 * operation with its product lines, refund source, payments and receipt. Every model has a
 * CheckData method that returns false when a required field is missing or out of range.
 * Subjects.CheckData checks the sections in a fixed order and collects Ids along the way, so later
 * sections can be matched against earlier ones. Constructors fill in defaults that stay in place
 * when XmlSerializer finds no matching element.
 */
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService.CustomTypes;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Every section is optional, and a section absent from the XML stays null; CheckData skips a
    /// null section instead of failing it.
    /// </summary>
    [Serializable]
    public class Subjects
    {
        [XmlElement("Company")]
        public CompanyModel Company { get; set; }

        [XmlArray("Objects")]
        [XmlArrayItem("Object")]
        public List<ObjectModel> Objects { get; set; }

        [XmlArray("Partners")]
        [XmlArrayItem("Partner")]
        public List<PartnerModel> Partners { get; set; }

        [XmlArray("Users")]
        [XmlArrayItem("User")]
        public List<UserModel> Users { get; set; }

        [XmlArray("VATGroups")]
        [XmlArrayItem("VATGroup")]
        public List<VATModel> VATs { get; set; }

        [XmlArray("Products")]
        [XmlArrayItem("Product")]
        public List<ProductModel> Products { get; set; }

        [XmlArray("Batchs")]
        [XmlArrayItem("Batch")]
        public List<BatchModel> Batchs { get; set; }

        [XmlArray("Balances")]
        [XmlArrayItem("Balance")]
        public List<BalanceModel> Balances { get; set; }

        [XmlArray("PaymentMethods")]
        [XmlArrayItem("Payment")]
        public List<PaymentMethodModel> PaymentMethods { get; set; }

        [XmlElement("Currencies")]
        public Currencies Currencies { get; set; }


        /// <summary>
        /// Returns on the first invalid element, so on failure the out lists hold only the Ids
        /// gathered before that point. Section order matters because Products looks up VAT group
        /// Ids and Balances looks up object, batch and product Ids, all collected earlier.
        /// Duplicate Ids are not rejected; each one is simply added again.
        /// </summary>
        public StatusModel CheckData(out List<int> objectIds, out List<int> partnerIds, out List<int> userIds, out List<int> productIds,
            out List<int> currencyIds, out List<int> batchIds, out List<uint> paymentIds)
        {
            // All lists are created before any check, so every out parameter is non-null even when
            // the method returns early.
            objectIds = new List<int>();
            partnerIds = new List<int>();
            userIds = new List<int>();
            productIds = new List<int>();
            currencyIds = new List<int>();
            batchIds = new List<int>();
            paymentIds = new List<uint>();

            // A missing Company passes; only a Company that is present gets validated.
            if (Company != null && !Company.CheckData())
                return new StatusModel { IsSuccess = false, ExceptionData = new InvalidSectionException("Company") };
            
            if (Objects != null)
            {
                for (int i = 0; i < Objects.Count; i++)
                {
                    // The error names the section, the zero-based index and the element's Name.
                    // For example, if the third object has no Name, the error is ("Objects", 2,
                    // null).
                    if (!Objects[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("Objects", i, Objects[i].Name) };

                    // An Id is recorded only after its element passes its own check.
                    objectIds.Add(Objects[i].Id);
                }
            }

            if (Partners != null)
            {
                for (int i = 0; i < Partners.Count; i++)
                {
                    if (!Partners[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("Partners", i, Partners[i].Name) };

                    partnerIds.Add(Partners[i].Id);
                }
            }

            if (Users != null)
            {
                for (int i = 0; i < Users.Count; i++)
                {
                    if (!Users[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("Users", i, Users[i].Name) };

                    userIds.Add(Users[i].Id);
                }
            }

            // VAT group Ids stay local because they are only used for the product lookup below and
            // are not returned to the caller.
            var vatGroupIDs = new List<int>();
            if (VATs != null)
            {
                for (int i = 0; i < VATs.Count; i++)
                {
                    if (!VATs[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("VATGroups", i, VATs[i].Name) };

                    vatGroupIDs.Add(VATs[i].Id);
                }
            }

            if (Products != null)
            {
                for (int i = 0; i < Products.Count; i++)
                {
                    if (!Products[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("Products", i, Products[i].Name) };

                    if (Products[i].AdditionalCodes != null)
                        for (int j = 0; j < Products[i].AdditionalCodes.Count; j++)
                            if (!Products[i].AdditionalCodes[j].CheckData())
                                return new StatusModel { IsSuccess = false, ExceptionData = new InvalidAdditionalCodesSectionException(i, j, Products[i].AdditionalCodes[j].Value) };

                    // A product that points to a VAT group not listed in this document fails. For
                    // example, VATGroupId 3 with VAT groups {1, 2} reports index i, Id 3 and
                    // "VATGroups". When the VATGroups section is absent the list is empty, so
                    // every product fails here.
                    if (!vatGroupIDs.Contains(Products[i].VATGroupId))
                        return new StatusModel { IsSuccess = false, ExceptionData = new NomenclatureDescriptionIsAbsentException(i, Products[i].VATGroupId, "VATGroups") };

                    productIds.Add(Products[i].Id);
                }
            }

            // Batches must be collected before Balances, which check their BatchId against
            // batchIds.
            if (Batchs != null)
            {
                for (int i = 0; i < Batchs.Count; i++)
                {
                    if (!Batchs[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("Batchs", i, Batchs[i].SerialNumber) };

                    batchIds.Add(Batchs[i].Id);
                }
            }

            // Balances add no Ids of their own. Each reference is checked against earlier sections
            // before the balance's own CheckData runs.
            if (Balances != null)
            {
                for (int i = 0; i < Balances.Count; i++)
                {
                    // A negative reference skips the lookup, so -1 means "no object". For example,
                    // ObjectId -1 passes, while ObjectId 7 with objects {1, 2} fails. The same
                    // rule applies to BatchId and ProductId below.
                    if (Balances[i].ObjectId > -1 && !objectIds.Contains((int)Balances[i].ObjectId))
                        return new StatusModel { IsSuccess = false, ExceptionData = new NomenclatureDescriptionIsAbsentException(i, (int)Balances[i].ObjectId, nameof(Objects)) };

                    if (Balances[i].BatchId> -1 && !batchIds.Contains((int)Balances[i].BatchId))
                        return new StatusModel { IsSuccess = false, ExceptionData = new NomenclatureDescriptionIsAbsentException(i, (int)Balances[i].BatchId, nameof(Batchs)) };

                    if (Balances[i].ProductId > -1 && !productIds.Contains(Balances[i].ProductId))
                        return new StatusModel { IsSuccess = false, ExceptionData = new NomenclatureDescriptionIsAbsentException(i, Balances[i].ProductId, nameof(Products)) };

                    // The label is built as "object name / product name". The null-conditional
                    // calls leave a side blank when that section is absent or no element matches
                    // the Id, for example when ObjectId is -1.
                    if (!Balances[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException(nameof(Balances), i, $"{Objects?.Find(o => o.Id == (int)Balances[i].ObjectId)?.Name} / {Products?.Find(p => p.Id == Balances[i].ProductId)?.Name}") };
                }
            }

            if (PaymentMethods != null)
            {
                for (int i = 0; i < PaymentMethods.Count; i++)
                {
                    if (!PaymentMethods[i].CheckData())
                        return new StatusModel { IsSuccess = false, ExceptionData = new InvalidElementSectionException("PaymentMethods", i, PaymentMethods[i].Name) };

                    // PaymentMethodModel.CheckData has already required Id > 0, so this cast to
                    // uint cannot wrap around.
                    paymentIds.Add((uint)PaymentMethods[i].Id);
                }
            }
        
            // Currencies is checked last; a null Currencies section passes, just like the other
            // sections.
            if (Currencies != null && !Currencies.CheckData())
                return new StatusModel { IsSuccess = false, ExceptionData = new InvalidSectionException("Currencies") };

            // Success is reached only after every present section and every cross-reference has
            // passed.
            return new StatusModel { IsSuccess = true };
        }
    }


    [Serializable]
    public class Currencies
    {
        /// <summary>
        /// The main currency is created up front so CheckData can call it without a null check. A
        /// Currencies element that has no ApplicationCurrency child therefore fails, because this
        /// default has no Abbreviature.
        /// </summary>
        public Currencies()
        {
            MainCurrency = new MainCurrencyModel();
        }

        [XmlElement("ApplicationCurrency")]
        public MainCurrencyModel MainCurrency { get; set; }

        [XmlArray("AdditionalCurrencies")]
        [XmlArrayItem("Currency")]
        public List<AdditionalCurrencyModel> AdditionalCurrencies { get; set; }


        /// <summary>
        /// Each additional currency is checked first and any failure returns false at once; after
        /// that the result depends on the main currency.
        /// </summary>
        public bool CheckData()
        {
            if (AdditionalCurrencies != null)
            {
                foreach (var currencyId in AdditionalCurrencies)
                {
                    if (!currencyId.CheckData())
                        return false;
                }
            }

            return MainCurrency.CheckData();
        }
    }


    [Serializable]
    public class MainCurrencyModel
    {
        [XmlElement("Abbreviature")]
        public string Abbreviature { get; set; }


        [XmlElement("Description")]
        public string Description { get; set; }


        public virtual bool CheckData()
        {
            // Only the abbreviation is required; Description may be empty.
            return !string.IsNullOrEmpty(Abbreviature);
        }
    }
  

    [Serializable]
    public class ObjectModel
    {
        /// <summary>
        /// XmlSerializer calls this constructor, so an object with no Code or PriceGroup element
        /// gets an empty code and price group _1.
        /// </summary>
        public ObjectModel()
        {
            Code = string.Empty;
            PriceGroup = EPriceGroups._1;
        }

        [XmlElement("Id")]
        public int Id { get; set; }


        [XmlElement("Code")]
        public string Code { get; set; }


        [XmlElement("Name")]
        public string Name { get; set; }


        [XmlElement("Location")]
        public AddressModel Location { get; set; }


        [XmlElement("PriceGroup")]
        public XmlSerializerEPriceGroups PriceGroup { get; set; }


        public bool CheckData()
        {
            // Code, Location and PriceGroup are not checked, only a positive Id and a non-empty
            // Name.
            return Id > 0 && !string.IsNullOrEmpty(Name);
        }
    }


    [Serializable]
    public class OperationModel
    {
        /// <summary>
        /// The field is never reassigned after the constructor. The DateOpened setter hands the new
        /// value to SetNewValue on this object, so the object created with the "dd.MM.yyyy
        /// HH:mm:ss" format stays in place.
        /// </summary>
        XmlSerializerDateTime dateOpened;

        public OperationModel()
        {
            dateOpened = new DateTimeToStringFormat("dd.MM.yyyy HH:mm:ss");
            Products = new List<OperationProductModel>();
            // When the XML has no CurrencyId element, it stays -1, the same "no reference" value
            // used by Balances.
            CurrencyId = -1;
            Note = string.Empty;
        }

        [XmlElement("Acct")]
        public ulong Acct { get; set; }


        [XmlElement("DateOpened")]
        public XmlSerializerDateTime DateOpened { get => dateOpened; set => dateOpened.SetNewValue(value); }


        [XmlElement("OperType")]
        public XmlSerializerEOperType OperType { get; set; }


        [XmlElement("RefundAcctSourceData")]
        public RefundModel RefundData { get; set; }


        [XmlElement("PartnerId")]
        public int PartnerId { get; set; }


        [XmlElement("ObjectId")]
        public XmlSerializerNullableInt ObjectId { get; set; }


        [XmlElement("UserId")]
        public XmlSerializerNullableInt UserId { get; set; }


        [XmlArray("ProductsList")]
        [XmlArrayItem("Product")]
        public List<OperationProductModel> Products { get; set; }


        [XmlElement("CurrencyId")]
        public XmlSerializerNullableInt CurrencyId { get; set; }


        [XmlElement("PaymentDetails")]
        public PaymentModel PaymentDetails { get; set; }


        [XmlArray("Documents")]
        [XmlArrayItem("Document")]
        public List<DocumentModel> Documents { get; set; }


        [XmlElement("Note")]
        public string Note { get; set; }


        /// <summary>
        /// Checks run in this order: refund data (only for RefundSale), then the product lines,
        /// then the header fields, then the optional payment details. The first failure returns
        /// false.
        /// </summary>
        public bool CheckData()
        {
            if (OperType == EOperTypes.RefundSale)
            {
                if (RefundData == null || !RefundData.CheckData())
                    return false;
            }

            // An operation with no product lines fails even when every header field is valid.
            if (Products == null || Products.Count == 0)
                return false;

            foreach (var product in Products)
            {
                if (!product.CheckData())
                    return false;
            }

            // The double cast turns the wrapper into the enum and then into int, so Enum.IsDefined
            // rejects numbers that have no named member. DateOpened must differ from
            // default(DateTime), and Acct and PartnerId must both be positive.
            if (Acct > 0 && (DateTime)DateOpened != default(DateTime) && Enum.IsDefined(typeof(EOperTypes), (int)(EOperTypes)OperType) && PartnerId > 0)
            {
                // Payment details are optional; when present, they are checked against this
                // operation's type.
                if (PaymentDetails != null)
                    return PaymentDetails.CheckData(OperType);
                else
                    return true;
            }

            return false;
        }
    }


    [Serializable]
    public class OperationProductModel
    {
        /// <summary>
        /// Lines without a Discount or BatchId element get 0 and -1.
        /// </summary>
        public OperationProductModel()
        {
            Discount = 0;
            BatchId = -1;
        }

        [XmlElement("ProductId")]
        public int ProductId { get; set; }


        [XmlElement("Price")]
        public decimal Price { get; set; }


        [XmlElement("Qtty")]
        public double Qtty { get; set; }


        [XmlElement("Discount")]
        public XmlSerializerNullableDouble Discount { get; set; }


        [XmlElement("BatchId")]
        public XmlSerializerNullableInt BatchId { get; set; }


        public bool CheckData()
        {
            // Discount and BatchId are not validated. A line with a price or quantity of zero
            // fails, for example Qtty 0 with Price 5.
            return ProductId > 0 && Price > 0 && Qtty > 0;
        }
    }


    [Serializable]
    public class PartnerModel : CompanyModel
    {
        /// <summary>
        /// Defaults for partners whose XML omits these elements: customer type, price group _1, no
        /// discount card, zero discount and zero deferment.
        /// </summary>
        public PartnerModel()
        {
            PartnerType = EPartnerTypes.Customer;
            PriceGroup = EPriceGroups._1;
            DiscountCardNumber = string.Empty;
            PartnerDiscount = 0.0;
            DetermentPayment = 0;
        }

        [XmlElement("Id")]
        public int Id { get; set; }


        [XmlElement("PartnerType")]
        public XmlSerializerEPartnerType PartnerType { get; set; }


        [XmlElement("PriceGroup")]
        public XmlSerializerEPriceGroups PriceGroup { get; set; }


        [XmlElement("DiscountCardNumber")]
        public string DiscountCardNumber { get; set; }


        [XmlElement("PartnerDiscount")]
        public XmlSerializerNullableDouble PartnerDiscount { get; set; }


        [XmlElement("DetermentPayment")]
        public XmlSerializerNullableUlong DetermentPayment { get; set; }


        public override bool CheckData()
        {
            // A partner must pass every CompanyModel check and must also have a positive Id.
            return base.CheckData() && Id > 0;
        }
    }


    [Serializable]
    public class PaymentMethodModel
    {
        [XmlElement("Id")]
        public int Id { get; set; }


        [XmlElement("Name")]
        public string Name { get; set; }


        [XmlElement("PaymentType")]
        public XmlSerializerEPaymentType PaymentType { get; set; }


        public bool CheckData()
        {
            // A positive Id is required here, and Subjects.CheckData relies on that for its uint
            // cast. The payment type must be a named EPaymentTypes value.
            return Id > 0 && !string.IsNullOrEmpty(Name) && Enum.IsDefined(typeof(EPaymentTypes), (int)(EPaymentTypes)PaymentType);
        }
    }
   

    [Serializable]
    public class PaymentModel
    {
        public PaymentModel()
        {
            // With no XmlArray attribute, XmlSerializer uses the property name "Payments" as the
            // list's element name.
            Payments = new List<PaymentDescriptionModel>();
            ReceiptData = new Receipt();
        }

        [XmlArrayItem("Payment")]
        public List<PaymentDescriptionModel> Payments { get; set; }


        [XmlElement("Receipt")]
        public Receipt ReceiptData { get; set; }


        public bool CheckData(EOperTypes operType)
        {
            // With no payments, the result is valid only when ReceiptData has been set to null.
            // The Receipt created in the constructor makes an empty payment list fail.
            if (Payments == null || Payments.Count == 0)
                return ReceiptData == null;

            foreach (var payment in Payments)
            {
                if (!payment.CheckData())
                    return false;
            }

            // Only Sale and RefundSale need a valid receipt. For example, any other operation type
            // with valid payments passes, whatever the receipt holds.
            switch (operType)
            {
                case EOperTypes.Sale:
                case EOperTypes.RefundSale:
                    return ReceiptData.CheckData();

                default:
                    return true;
            }
        }
    }


    [Serializable]
    public class PaymentDescriptionModel
    {
        public PaymentDescriptionModel()
        {
            // TransactionNumber is optional and defaults to empty.
            TransactionNumber = string.Empty;
        }

        [XmlElement("PaymentId")]
        public uint PaymentId { get; set; }


        [XmlElement("PaymentSum")]
        public decimal PaymentSum { get; set; }


        [XmlElement("TransactionNumber")]
        public string TransactionNumber { get; set; }


        public bool CheckData()
        {
            // PaymentId is not matched against the PaymentMethods section here; it only has to be
            // positive.
            return PaymentId > 0 && PaymentSum > 0;
        }
    }


    [Serializable]
    public class Receipt
    {
        XmlSerializerDateTime receiptDate;

        /// <summary>
        /// The date field uses the same pattern as OperationModel: one formatter object with the
        /// "dd.MM.yyyy HH:mm:ss" format, which the property setter updates in place.
        /// </summary>
        public Receipt() 
        {
            receiptDate = new DateTimeToStringFormat("dd.MM.yyyy HH:mm:ss");
        }

        [XmlElement("ReceiptId")]
        public uint ReceiptNumber { get; set; }


        [XmlElement("ReceiptDate")]
        public XmlSerializerDateTime ReceiptDate { get => receiptDate; set => receiptDate.SetNewValue(value); }


        [XmlElement("ReceiptType")]
        public XmlSerializerEECCheckType ReceiptType { get; set; }


        [XmlElement("FiscalPrinterSerialNumber")]
        public string FiscalPrinterSerialNumber { get; set; }


        [XmlElement("UniqueSaleNumber")]
        public string UniqueSaleNumber { get; set; }


        [XmlElement("ReceiptSum")]
        public decimal ReceiptSum { get; set; }


        public bool CheckData()
        {
            // Every field is required: a positive number, a non-default date, a named receipt
            // type, a printer serial number and a unique sale number. The receipt sum is checked
            // last and must be strictly positive.
            if (ReceiptNumber > 0 && (DateTime)ReceiptDate != default(DateTime) && Enum.IsDefined(typeof(EECCheckTypes), (int)(EECCheckTypes)ReceiptType)
                && !string.IsNullOrEmpty(FiscalPrinterSerialNumber) && !string.IsNullOrEmpty(UniqueSaleNumber))
            { 
                return ReceiptSum > 0;
            }

            return false;
        }
    }


    [Serializable]
    public class ProductModel
    {
        /// <summary>
        /// Products without a Code, Type or Description element get an empty code, the Goods type
        /// and an empty description.
        /// </summary>
        public ProductModel()
        {
            Code = string.Empty;
            Type = EItemTypes.Goods;
            Description = string.Empty;
        }

        [XmlElement("Id")]
        public int Id { get; set; }


        [XmlElement("Name")]
        public string Name { get; set; }


        [XmlElement("Code")]
        public string Code { get; set; }


        [XmlElement("Barcode")]
        public string Barcode { get; set; }


        [XmlElement("Measure")]
        public string Measure { get; set; }


        [XmlArray("AdditionalCodes")]
        [XmlArrayItem("AdditionalCode")]
        public List<AdditionalCodeModel> AdditionalCodes { get; set; }


        [XmlElement("PurchasePrice")]
        public decimal PurchasePrice { get; set; }


        [XmlElement("SalePrices")]
        public SalePriceModel SalePrices { get; set; }


        [XmlElement("VATGroupId")]
        public int VATGroupId { get; set; }


        [XmlElement("Type")]
        public XmlSerializerEItemType Type { get; set; }


        [XmlElement("Description")]
        public string Description { get; set; }


        public bool CheckData()
        {
            // Additional codes are checked first, so one invalid code fails the whole product.
            if (AdditionalCodes != null)
            { 
                foreach (var acode in AdditionalCodes)
                { 
                    if (!acode.CheckData())
                        return false;
                }
            }

            // A product without SalePrices is invalid. Purchase and retail prices must be strictly
            // positive.
            if (Id > 0 && !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Barcode) && !string.IsNullOrEmpty(Measure)
                && PurchasePrice > 0 && SalePrices?.RetailPrice > 0 && VATGroupId > 0)
            {
                return true;
            }

            return false;
        }
    }


    [Serializable]
    public class SalePriceModel
    {
        /// <summary>
        /// All optional price fields start at zero. RetailPrice is a plain decimal and is the only
        /// sale price ProductModel.CheckData requires.
        /// </summary>
        public SalePriceModel()
        {
            WholeSalePrice = PriceGroup1 = PriceGroup2 = PriceGroup3 = PriceGroup4 = PriceGroup5 = PriceGroup6 = PriceGroup7 = PriceGroup8 = 0;
        }

        [XmlElement("WholeSalePrice")]
        public XmlSerializerNullableDecimal WholeSalePrice { get; set; }


        [XmlElement("RetailPrice")]
        public decimal RetailPrice { get; set; }


        [XmlElement("PriceGroup1")]
        public XmlSerializerNullableDecimal PriceGroup1 { get; set; }


        [XmlElement("PriceGroup2")]
        public XmlSerializerNullableDecimal PriceGroup2 { get; set; }


        [XmlElement("PriceGroup3")]
        public XmlSerializerNullableDecimal PriceGroup3 { get; set; }


        [XmlElement("PriceGroup4")]
        public XmlSerializerNullableDecimal PriceGroup4 { get; set; }


        [XmlElement("PriceGroup5")]
        public XmlSerializerNullableDecimal PriceGroup5 { get; set; }


        [XmlElement("PriceGroup6")]
        public XmlSerializerNullableDecimal PriceGroup6 { get; set; }


        [XmlElement("PriceGroup7")]
        public XmlSerializerNullableDecimal PriceGroup7 { get; set; }


        [XmlElement("PriceGroup8")]
        public XmlSerializerNullableDecimal PriceGroup8 { get; set; }
    }


    [Serializable]
    public class AdditionalCodeModel
    {
        public AdditionalCodeModel()
        {
            // Codes without a CodeType element default to OEM.
            CodeType = EProductCodeTypes.OEM;
        }

        [XmlElement("Value")]
        public string Value { get; set; }


        [XmlElement("CodeType")]
        public XmlSerializerEProductCodeType CodeType { get; set; }


        [XmlElement("Ratio")]
        public double Ratio { get; set; }


        [XmlElement("Measure")]
        public string Measure { get; set; }


        public bool CheckData()
        {
            // Ratio must be strictly positive, for example 0.5 or 12. A zero or negative ratio
            // fails, as does an empty Value or Measure.
            return !string.IsNullOrEmpty(Value) && Ratio > 0 && !string.IsNullOrEmpty(Measure);
        }
    }


    [Serializable]
    public class RefundModel
    {
        [XmlElement("SourceAcct")]
        public XmlSerializerNullableUlong Acct { get; set; }


        [XmlElement("SourceOperType")]
        public XmlSerializerEOperType OperType { get; set; }


        public bool CheckData()
        {
            // The source operation type goes through the same double cast and Enum.IsDefined check
            // as OperationModel, so it must be a named EOperTypes value.
            return Acct > 0 && Enum.IsDefined(typeof(EOperTypes), (int)(EOperTypes)OperType);
        }
    }


    [Serializable]
    public class UserModel
    {
        /// <summary>
        /// Users without these elements get an empty code, an empty card number and the Cashier
        /// level.
        /// </summary>
        public UserModel()
        {
            Code = string.Empty;
            CardNumber = string.Empty;
            UserLevel = EUserLevels.Cashier;
        }

        [XmlElement("Id")]
        public int Id { get; set; }


        [XmlElement("Name")]
        public string Name { get; set; }


        [XmlElement("Code")]
        public string Code { get; set; }


        [XmlElement("CardNumber")]
        public string CardNumber { get; set; }


        [XmlElement("UserLevel")]
        public XmlSerializerEUserLevel UserLevel { get; set; }


        public bool CheckData()
        {
            // Code, CardNumber and UserLevel are not validated, only a positive Id and a non-empty
            // Name.
            return Id > 0 && !string.IsNullOrEmpty(Name);
        }
    }
}
