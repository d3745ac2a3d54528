/*
 * Defines the XML root "TelbebexData", which holds an application description, the Subjects
 * reference data and a list of operations, plus deserialization and validation status objects that
 * are kept out of the XML. CheckData validates in a fixed order: application description, then
 * Subjects, which also returns id lists for each kind of reference data, then each operation's own
 * data and every id it refers to against those lists. The first failure stores its exception in
 * ValidateStatus, sets IsSuccess to false and returns false. Only a full pass sets IsSuccess to
 * true, and the export in ExchangeData throws the stored exception.
 */
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Telbebex.ExchangeDataService.Models.WarehousePro
{
    /// <summary>
    /// Класс описывающий данные для импорта-экспорта
    /// </summary>
    [Serializable()]
    [XmlRoot("TelbebexData")]
    public class ExchangeDataModel
    {
        /// <summary>
        /// Статус операции десериализации
        /// </summary>
        [XmlIgnore]
        public StatusModel DeserializeStatus { get; internal set; }

        /// <summary>
        /// Статус операции валидации
        /// </summary>
        [XmlIgnore]
        public StatusModel ValidateStatus { get; internal set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ExchangeDataModel()
        {
            // The description is created up front. Subjects and Operations stay null until set or
            // deserialized, and CheckData treats a null value for either of them as nothing to
            // check.
            ApplicationDescription = new ExchangeApplicationModel();

            // Both statuses start with IsSuccess null, which means the step has not run yet.
            ValidateStatus = new StatusModel();
            DeserializeStatus = new StatusModel();
        }

        /// <summary>
        /// Параметры приложения
        /// </summary>
        [XmlElement("ApplicationDescription")]
        public ExchangeApplicationModel ApplicationDescription { get; set; }

        /// <summary>
        /// Подстистемы
        /// </summary>
        [XmlElement("Subjects")]
        public Subjects Subjects { get; set; }

        /// <summary>
        /// Операции
        /// </summary>
        [XmlArray("OperationsList")]
        [XmlArrayItem("Operation")]
        public List<OperationModel> Operations { get; set; }

        /// <summary>
        /// Корректность заполнения данных
        /// </summary>
        public bool CheckData()
        {
            // These lists are filled by Subjects.CheckData. indexes holds the object ids that each
            // operation's ObjectId is checked against, and idxPayments holds uint ids to match
            // PaymentId.
            List<int> indexes;
            List<int> idxCompanies;
			List<int> idxUsers;
			List<int> idxProducts;
			List<int> idxCurrencies;
			List<int> idxBatches;
			List<uint> idxPayments;

			// Checked first. A null description, or one with an empty ApplicationName or
			// ApplicationKey, fails before Subjects or operations are looked at.
			if (ApplicationDescription == null || !ApplicationDescription.CheckData())
            {
                ValidateStatus.ExceptionData = new InvalidApplicationDescriptionSectionException();
                // An assignment expression yields the assigned value, so this one statement both
                // records false in ValidateStatus and returns false. Every failure path below uses
                // the same pattern.
                return (bool)(ValidateStatus.IsSuccess = false);
            }

            // With empty lists, a null Subjects means every id lookup finds nothing. Any operation
            // that passes the earlier checks then fails at the partner check, which has no skip
            // value.
            indexes = new List<int> { };
            idxCompanies = new List<int> { };
            idxUsers = new List<int> { };
            idxProducts = new List<int> { };
            idxCurrencies = new List<int> { };
            idxBatches = new List<int> { };
            idxPayments = new List<uint> { };

            if (Subjects != null)
            {
                // The out parameters replace the empty lists with the ids that Subjects collected.
                StatusModel statusModel = Subjects.CheckData(out indexes, out idxCompanies, out idxUsers
                                       , out idxProducts, out idxCurrencies, out idxBatches, out idxPayments);

                // A failure inside Subjects is passed through with its own exception rather than
                // wrapped.
                if (!(bool)statusModel.IsSuccess)
                {
                    ValidateStatus.ExceptionData = statusModel.ExceptionData;
                    return (bool)(ValidateStatus.IsSuccess = false);
                }
            }

            if (Operations != null)
            {
                // Each operation is checked in this order: own data, refund link, object, partner,
                // user, products and batches, currency, payments, documents.
                for (int i = 0; i < Operations.Count; i++)
                {
                    // An invalid operation yields a section-level error that does not carry the
                    // operation index.
                    if (!Operations[i].CheckData())
                    {
                        ValidateStatus.ExceptionData = new InvalidSectionException("OperationsList");
                        return (bool)(ValidateStatus.IsSuccess = false);
                    }
                    else if ((EOperTypes)Operations[i].OperType == EOperTypes.TradeGoodsRefund && 
						Operations.FirstOrDefault(o => (EOperTypes)o.OperType == EOperTypes.TradeGoodsSale
							&& o.Acct == (ulong?)Operations[i].RefundData.Acct) == null)
                    {
                        // A refund fails here when no TradeGoodsSale anywhere in the list, earlier
                        // or later, has Acct equal to its RefundData.Acct. For example, a refund
                        // with RefundData.Acct 42 passes only if some sale has Acct 42.
                        ValidateStatus.ExceptionData = new SaleToRefundIsAbsentException();
                        return (bool)(ValidateStatus.IsSuccess = false);
                    }
                    else if (Operations[i].ObjectId > -1 && !indexes.Contains((int)Operations[i].ObjectId))
                    {
                        // A negative ObjectId, such as the -1 default, skips this lookup. Any
                        // ObjectId of 0 or more must appear in indexes.
                        ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(i, (int)Operations[i].ObjectId, "Objects");
                        return (bool)(ValidateStatus.IsSuccess = false);
                    }
                    else if (!idxCompanies.Contains(Operations[i].PartnerId))
                    {
                        // PartnerId is always looked up, so every operation needs a partner listed
                        // in Subjects.
                        ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(i, Operations[i].PartnerId, "Partners");
                        return (bool)(ValidateStatus.IsSuccess = false);
                    }
                    else if (Operations[i].UserId > -1 && !idxUsers.Contains((int)Operations[i].UserId))
                    {
                        // As with ObjectId, a negative UserId means no user and is not looked up.
                        ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(i, (int)Operations[i].UserId, "Users");
                        return (bool)(ValidateStatus.IsSuccess = false);
                    }
                    else
                    {
                        // Every product line must name a product id present in idxProducts.
                        for (int j = 0; j < Operations[i].Products.Count; j++)
                        {
                            if (!idxProducts.Contains(Operations[i].Products[j].ProductId))
                            {
                                // The index passed here is j, the product's position within this
                                // operation, not the operation index i.
                                ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(j, Operations[i].Products[j].ProductId, "Products");
                                return (bool)(ValidateStatus.IsSuccess = false);
                            }

                            // A negative BatchId, such as the -1 default, means the line has no
                            // batch. Any other BatchId must be a listed batch.
                            if (Operations[i].Products[j].BatchId > -1 && !idxBatches.Contains((int)Operations[i].Products[j].BatchId))
                            {
                                ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(j, (int)Operations[i].Products[j].BatchId, "Batchs");
                                return (bool)(ValidateStatus.IsSuccess = false);
                            }
                        }
                        // Exactly -1 selects the main currency, which must then exist and pass its
                        // own CheckData. Any other value is looked up among the listed currencies.
                        if (Operations[i].CurrencyId == -1)
                        {
                            if (Subjects.Currencies == null || Subjects.Currencies.MainCurrency == null 
                                || !Subjects.Currencies.MainCurrency.CheckData())
                            {
                                ValidateStatus.ExceptionData = new InvalidSectionException("Currencies");
                                return (bool)(ValidateStatus.IsSuccess = false);
                            }
                        }
                        else
                        {
                            // For example, CurrencyId 3 passes only if 3 is in idxCurrencies.
                            if (!idxCurrencies.Contains((int)Operations[i].CurrencyId))
                            {
                                ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(i, (int)Operations[i].CurrencyId, "Currencies");
                                return (bool)(ValidateStatus.IsSuccess = false);
                            }
                        }

                        if (Operations[i].PaymentDetails != null)
                        {
                            // The operation type is passed in, so which payment details count as
                            // valid depends on the kind of operation.
                            if (!Operations[i].PaymentDetails.CheckData((EOperTypes)Operations[i].OperType))
                            {
                                ValidateStatus.ExceptionData = new InvalidSectionException("PaymentDetails");
                                return (bool)(ValidateStatus.IsSuccess = false);
                            }

                            if (Operations[i].PaymentDetails.Payments != null)
                            {
                                for (int k = 0; k < Operations[i].PaymentDetails.Payments.Count; k++)
                                {
                                    // Each payment must reference a listed payment method. The
                                    // exception receives k, the payment's position, and the id
                                    // cast to int.
                                    if (!idxPayments.Contains(Operations[i].PaymentDetails.Payments[k].PaymentId))
                                    {
                                        ValidateStatus.ExceptionData = new NomenclatureDescriptionIsAbsentException(k, (int)Operations[i].PaymentDetails.Payments[k].PaymentId, "PaymentMethods");
                                        return (bool)(ValidateStatus.IsSuccess = false);
                                    }
                                }
                            }
                        }

                        if (Operations[i].Documents != null)
                        {
                            for (int j = 0; j < Operations[i].Documents.Count; j++)
                            {
                                // Each document must have a number, a non-default date, a defined
                                // type and all of the recipient, creator and deal fields filled.
                                if (!Operations[i].Documents[j].CheckData())
                                {
                                    // The element is identified as the document number and date
                                    // joined by a slash, with the operation index i.
                                    ValidateStatus.ExceptionData = new InvalidElementSectionException("Documents", i, string.Format("{0}/{1}", Operations[i].Documents[j].DocumentNumber, Operations[i].Documents[j].DocumentDate));
                                    return (bool)(ValidateStatus.IsSuccess = false);
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when every check above has passed for every operation.
            return (bool)(ValidateStatus.IsSuccess = true);
        }
    }
}
