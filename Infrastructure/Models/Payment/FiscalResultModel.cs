/*
 * Carries the outcome of a fiscal printing call: device and fiscal-memory numbers, receipt number,
 * type, date and amount, per-item details, operator credentials and any exception. An instance is
 * built in one of three ways: with defaults, around an exception, or by explicit conversion from
 * FiscalExecutionResult. The conversion always copies the device-level fields but copies the
 * receipt-level fields only when ReceiptData is present. Internal setters let code in the same
 * assembly adjust the sale number, operator code and amount afterwards. GetItems is shared with
 * the refund subclass.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Payment;
using Infrastructure.Extensions;
using Infrastructure.Models.BaseModels;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;
using PrinterService.Helpers;
using PrinterService.Models;

namespace Infrastructure.Models.Payment
{
    public class FiscalResultModel : IFiscalResult
    {
        /// <summary>
        /// Defaults keep every string non-null and the item list empty. They also mark the result
        /// as successful until SetFiscalizationStatus says otherwise.
        /// </summary>
        public FiscalResultModel()
        {
            IsDataFiscalizedSuccessful = true;

            Items = new List<IBaseOperationDetails>();

            FiscalLogin = string.Empty;
            FiscalPassword = string.Empty;
            FiscalNumber = string.Empty;
            FiscalMemoryNumber = string.Empty;
            OperatorCode = "1";
            VerificationUrl = string.Empty;
        }

        /// <summary>
        /// Chaining to the parameterless constructor applies all defaults first, including the
        /// success flag set to true; only ErrorDescription differs.
        /// </summary>
        internal FiscalResultModel(Exception errorDescription) : this() { ErrorDescription = errorDescription; }


        public bool IsDataFiscalizedSuccessful { get; protected set; }

        public IList<IBaseOperationDetails> Items { get; protected set; }

        public string FiscalLogin { get; protected set; }
        public string FiscalPassword { get; protected set; }
        public string FiscalNumber { get; protected set; }
        public string FiscalMemoryNumber { get; protected set; }


        public string OperatorCode { get; protected set; }

        public EPaymentTypes PaymentType { get; protected set; }

        public ulong UniqueSaleNumber { get; protected set; }

        public EECCheckTypes ReceiptType { get; protected set; }

        public ulong ReceiptNumber { get; protected set; }

        public DateTime ReceiptDate { get; protected set; }

        public decimal ReceiptAmount { get; protected set; }

        public string VerificationUrl { get; protected set; }

        public Exception ErrorDescription { get; protected set; }


        /// <summary>
        /// This is the only public way to change the success flag; the explicit conversion leaves
        /// it at the constructor's true.
        /// </summary>
        public void SetFiscalizationStatus(bool isSuccess) => IsDataFiscalizedSuccessful = isSuccess;

        /// <summary>
        /// One value fills both the unique sale number and the receipt number, so the two read back
        /// equal after this call.
        /// </summary>
        internal void SetUSN(ulong uSN)
        {
            UniqueSaleNumber = uSN;
            ReceiptNumber = uSN;
        }

        /// <summary>
        /// The format pads to at least four digits, so 7 becomes "0007" while 12345 stays "12345";
        /// the constructor default "1" is not padded.
        /// </summary>
        internal void SetOperatorCode(int operatorCode) => OperatorCode = operatorCode.ToString("D4");

        internal void SetReceiptAmount(decimal amount) => ReceiptAmount = amount;

        /// <summary>
        /// Преобразование ответа ПФУ в общую модель ответа ПФУ
        /// </summary>
        /// <param name="fiscoResult">Результат ответа ПФУ</param>
        public static explicit operator FiscalResultModel(FiscalExecutionResult fiscoResult)
        {
            FiscalResultModel result = new()
            {
                FiscalNumber = fiscoResult.DeviceNumber,
                FiscalMemoryNumber = fiscoResult.FiscalMemoryNumber,
                ReceiptType = fiscoResult.ReceiptType,
                ReceiptNumber = fiscoResult.ReceiptNumber,
                ReceiptDate = fiscoResult.DocumentDateTime,
                ReceiptAmount = fiscoResult.TotalReceipt,
                ErrorDescription = fiscoResult.ResultException
            };

            // Without ReceiptData, the items stay an empty list and the credentials and URL stay
            // empty. The operator code stays "1" and PaymentType keeps its default enum value.
            if (fiscoResult.ReceiptData != null)
            {
                result.Items = GetItems(fiscoResult.ReceiptData.Items);
                result.FiscalLogin = fiscoResult.ReceiptData.UserNumber;
                result.FiscalPassword = fiscoResult.ReceiptData.UserPassword;
                result.OperatorCode = fiscoResult.ReceiptData.UserCode;
                // Only the first entry of TotalAmounts decides the payment type; any further
                // entries are ignored.
                result.PaymentType = fiscoResult.ReceiptData.TotalAmounts.FirstOrDefault().PaymentType.Convert();
                result.UniqueSaleNumber = fiscoResult.ReceiptData.OperationNumber;
                result.VerificationUrl = fiscoResult.ReceiptData.VerificationUrl;
            }

            return result;
        }

        /// <summary>
        /// Преобразование списка операций
        /// </summary>
        /// <param name="printData">Список операций из ПФУ</param>        
        /// <returns>Список операций</returns>
        protected static IList<IBaseOperationDetails> GetItems(IList<ItemPrintData> printData)
        {
            IList<IBaseOperationDetails> items = new List<IBaseOperationDetails>();

            // An empty list yields an empty result, and items keep the source order.
            foreach (ItemPrintData item in printData)
            {
                OperationItemModel operationDetails = new()
                {
                    Name = item.ItemName,
                    Qty = CheckNullableDecimal(item.Quantity),
                    Price = CheckNullableDecimal(item.SinglePrice),
                    Discount = CheckNullableDecimal(item.DiscountPercent)
                };
                // The name is written both to the operation detail and to its nested item. The VAT
                // name and percent go to the item's VAT group.
                operationDetails.Item.Id = item.ItemID;
                operationDetails.Item.Name = item.ItemName;
                operationDetails.Item.VATGroup.Name = item.VAT.Name;
                operationDetails.Item.VATGroup.Value = item.VAT.Percent;

                items.Add(operationDetails);
            }

            return items;
        }

        /// <summary>
        /// Null maps to 0 and other values pass through, e.g. null becomes 0 and 2.5 stays 2.5.
        /// </summary>
        private static decimal CheckNullableDecimal(decimal? value) => value == null ? (decimal)0 : (decimal)value;
    }
}
