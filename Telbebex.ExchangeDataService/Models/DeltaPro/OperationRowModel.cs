/*
 * Builds one pipe-separated DeltaPro exchange line from a transaction's fields. ToString fills in
 * the accounting type and VAT transaction type from the operation type, document number and VAT
 * rate when the caller has not set them. It then picks the document number, date and kind, and
 * writes sixteen fields in a fixed order. Both types are cleared after each call, so a value
 * preset by a caller applies to one line only. Clone copies the data fields into a new row, so a
 * derived row can be changed without touching the original.
 */
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService.Enums.DeltaPro;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using EDocumentTypes = Telbebex.ExchangeDataService.Enums.DeltaPro.EDocumentTypes;

namespace Telbebex.ExchangeDataService.Models.DeltaPro
{
    public class OperationRowModel
    {
        /// <summary>
        /// Field separator for the exchange line; it is set only in the constructor.
        /// </summary>
        private readonly char separator;

        public OperationRowModel()
        {
            separator = '|';
            AccountingType = null;
            TransactionType = null;
            // Both types start null so that ToString derives them unless a caller sets them first.
            // The VAT sum defaults to -1 and is written as -1.00 if it is never set. The two text
            // fields default to a single space.
            TransactionVATSum = decimal.MinusOne;
            DealDescription = " ";
            Note = " ";
        }

        /// <summary>
        /// Операция
        /// </summary>
        public CommonLibrary.Enums.EOperTypes OperType { get; set; }

        /// <summary>
        /// Признак
        /// </summary>
        internal EAccountingTypes? AccountingType { get; set; }

        /// <summary>
        /// Партиден Номер
        /// </summary>
        public ulong Acct { get; set; }

        /// <summary>
        /// Дата транзакция
        /// </summary>
        public DateTime Date { get; set; }        

        /// <summary>
        /// Номер на документ
        /// </summary>
        public ulong DocumentNumber { get; set; }

        /// <summary>
        /// Дата на документ
        /// </summary>
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Вид на документ
        /// </summary>
        public CommonLibrary.Enums.EDocumentTypes DocumentType { get; set; }

        /// <summary>
        /// Код ДДС операция
        /// </summary>
        internal ETransactionTypes? TransactionType { get; set; }

        /// <summary>
        /// Обща сума
        /// </summary>
        public decimal TransactionSum { get; set; }

        /// <summary>
        /// Сума на ДДС
        /// </summary>
        public decimal TransactionVATSum { get; set; }

        /// <summary>
        /// Ставка на ДДС
        /// </summary>
        public decimal TransactionVatValue { get; set; }

        /// <summary>
        /// Име на контрагент
        /// </summary>
        public string PartnerName { get; set; }

        /// <summary>
        /// Име на законен представител на контрагента
        /// </summary>
        public string PartnerPrincipal { get; set; }

        /// <summary>
        /// Населено място на контрагента
        /// </summary>
        public string PartnerCity { get; set; }

        /// <summary>
        /// Адрес на контрагента
        /// </summary>
        public string PartnerAddress { get; set; }

        /// <summary>
        /// Код по ЗДДС на контрагента
        /// </summary>
        public string PartnerVATNumber { get; set; }

        /// <summary>
        /// ЕИК на контрагента
        /// </summary>
        public string PartnerTaxNumber { get; set; }

        /// <summary>
        /// Данни от банковата сметка на контрагента
        /// </summary>
        public string PartnerBankData { get; set; }

        /// <summary>
        /// Бележка за транзакцията
        /// </summary>
        public string DealDescription { get; set; }

        /// <summary>
        /// Бележка
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Creates a DeltaPro exchange row
        /// </summary>
        public override string ToString()
        {
            string exchangeRow = string.Empty;
            ulong documentNumber = 0;
            // Both branches below overwrite this value, so the current time never reaches the
            // output.
            DateTime documentDate = DateTime.Now;
            EDocumentTypes documentType = EDocumentTypes.OtherDocument;
            switch (OperType)
            {
                // For purchases, a positive document number means a documented goods purchase and
                // any other number means a purchase without a document. A VAT rate of exactly 0
                // selects a supply without tax deduction, and any other rate selects one with full
                // deduction.
                case EOperTypes.Purchase:
                case EOperTypes.Purchase_BackReceipt:
                case EOperTypes.Purchase_ReturnedCash:
                    /// Setting accounting and transaction type
                    if (AccountingType == null)
                    {
                        if (DocumentNumber > 0)
                        {
                            AccountingType = EAccountingTypes.GoodsPurchase;
                        }
                        else
                        {
                            AccountingType = EAccountingTypes.PurchaseWithoutDocument;
                        }
                    }
                    if (TransactionType == null)
                    {
                        if (TransactionVatValue == 0)
                        {
                            TransactionType = ETransactionTypes.ReceivedSupply_WithoutTaxDeductible;
                        }
                        else
                        {
                            TransactionType = ETransactionTypes.ReceivedSupply_WithFullTaxDeductible;
                        }
                    }
                    break;
                case EOperTypes.SaleReport_Want_23115:
                case EOperTypes.Return_BackReceipt:
                case EOperTypes.Return:
                    if (AccountingType == null)
                    {
                        AccountingType = EAccountingTypes.GoodsSale;
                    }

                    // The rate is compared as a fraction: 0 selects VAT0, exactly 0.09 selects
                    // VAT9, and any other value, for example 0.2, selects VAT20.
                    if (TransactionType == null)
                    {
                        if (TransactionVatValue == 0)
                        {
                            TransactionType = ETransactionTypes.TaxableSupplies_VAT0;
                        }
                        else if (TransactionVatValue == (decimal)0.09)
                        {
                            TransactionType = ETransactionTypes.TaxableSupplies_VAT9;
                        }
                        else
                        {
                            TransactionType = ETransactionTypes.TaxableSupplies_VAT20;
                        }
                    }
                    break;
                // Electronic payments default to a cash report and follow the same rate rules as
                // sales.
                case EOperTypes.Electronic_Payment:
                    if (AccountingType == null)
                    {
                        AccountingType = EAccountingTypes.CashReport;
                    }

                    if (TransactionType == null)
                    {
                        if (TransactionVatValue == 0)
                        {
                            TransactionType = ETransactionTypes.TaxableSupplies_VAT0;
                        }
                        else if (TransactionVatValue == (decimal)0.09)
                        {
                            TransactionType = ETransactionTypes.TaxableSupplies_VAT9;
                        }
                        else
                        {
                            TransactionType = ETransactionTypes.TaxableSupplies_VAT20;
                        }
                    }
                    break;
                default:
                    // Any other operation type throws, so no line is produced for it.
                    throw new NonSupportedOperTypeException(OperType);
            }

            /// Setting Document number and Document date
            if (DocumentNumber > 0)
            {
                // A positive document number takes precedence: that number, its date and the
                // mapped document kind are used. Any kind other than invoice, debit note or credit
                // note is written as other document.
                documentNumber = DocumentNumber;
                documentDate = DocumentDate;
                switch (DocumentType)
                {
                    case CommonLibrary.Enums.EDocumentTypes.Invoice:
                        documentType = EDocumentTypes.Invoice;
                        break;
                    case CommonLibrary.Enums.EDocumentTypes.DebitNote:
                        documentType = EDocumentTypes.DebitNote;
                        break;
                    case CommonLibrary.Enums.EDocumentTypes.CreditNote:
                        documentType = EDocumentTypes.CreditNote;
                        break;
                    default:
                        documentType = EDocumentTypes.OtherDocument;
                        break;
                }
            }
            else
            {
                // Without a document, Acct and Date are written as the number and date. Only sale
                // reports and electronic payments are labelled as a sale report.
                documentNumber = Acct;
                documentDate = Date;
                if (OperType == EOperTypes.SaleReport_Want_23115 || OperType == EOperTypes.Electronic_Payment)
                {
                    documentType = EDocumentTypes.SaleReport;
                }
                else
                {
                    documentType = EDocumentTypes.OtherDocument;
                }
            }

            // Both types are non-null here, because every case that does not throw sets them. The
            // number is zero-padded to ten digits, so 42 becomes 0000000042. Sums use two decimals
            // with any comma turned into a dot, so a culture that writes 12,50 still yields 12.50.
            // Partner and text fields are written as they are, with no quoting, and no separator
            // follows the last field.
            exchangeRow += $"{(int)AccountingType.Value}{separator}" + //Operation/Accounting identification type
            $"{documentDate.ToString("dd.MM.yyyy")}{separator}" + //Date of documental operation
            $"{documentNumber.ToString("D10")}{separator}" + //Document number
            $"{documentType.GetEnumDescription()}{separator}" + //Document type
            $"{TransactionSum.ToString("F2").Replace(",", ".")}{separator}" + //Transaction sum
            $"{((int)TransactionType.Value)}{separator}" + //Identification type of transaction
            $"{PartnerName}{separator}" + //Name of Partner
            $"{PartnerPrincipal}{separator}" + //Principal of Partner
            $"{PartnerCity}{separator}" + //City of Partner
            $"{PartnerAddress}{separator}" + //Address of Partner
            $"{PartnerVATNumber}{separator}" + //VAT number of Partner
            $"{PartnerTaxNumber}{separator}" + //Tax Number of Partner
            $"{PartnerBankData}{separator}" + //Bank Data of Partner
            $"{DealDescription}{separator}" + //Description of deal
            $"{Note}{separator}" + //Note
            $"{TransactionVATSum.ToString("F2").Replace(",", ".")}"; //VAT sum

            // Clearing the types makes the next call derive them again from the current
            // properties. Without this, a type derived for one operation type or rate would remain
            // after those properties change.
            AccountingType = null;
            TransactionType = null;

            return exchangeRow;
        }

        /// <summary>
        /// Copies every data property except the two types, so the copy starts with both types
        /// null. It derives them later unless the caller sets them, as the cash row does.
        /// </summary>
        public static OperationRowModel Clone(OperationRowModel rowModel)
        {
            return new OperationRowModel()
            {
                OperType = rowModel.OperType,
                Acct = rowModel.Acct,
                Date = rowModel.Date,
                DocumentDate = rowModel.DocumentDate,
                DocumentNumber = rowModel.DocumentNumber,
                DocumentType = rowModel.DocumentType,
                TransactionSum = rowModel.TransactionSum,
                TransactionVATSum = rowModel.TransactionVATSum,
                TransactionVatValue = rowModel.TransactionVatValue,
                PartnerName = rowModel.PartnerName,
                PartnerPrincipal = rowModel.PartnerPrincipal,
                PartnerCity = rowModel.PartnerCity,
                PartnerAddress = rowModel.PartnerAddress,
                PartnerVATNumber = rowModel.PartnerVATNumber,
                PartnerTaxNumber = rowModel.PartnerTaxNumber,
                PartnerBankData = rowModel.PartnerBankData,
                DealDescription = rowModel.DealDescription,
                Note = rowModel.Note
            };
        }
    }
}
