/*
 * Turns one operation, made of several DeltaPro rows plus an optional cash amount, into
 * newline-terminated exchange text. Each row with a positive sum is written through its own
 * ToString. When at least one row was written and a cash amount is set, an extra payment row is
 * derived from a copy of the first row in the list.
 */
using Telbebex.CommonLibrary.Enums;
using System.Collections.Generic;

namespace Telbebex.ExchangeDataService.Models.DeltaPro
{
    public class OperationItemModel
    {
        public OperationItemModel()
        {
            Operation = new List<OperationRowModel>();
            PaymentInCash = decimal.Zero;
        }

        public List<OperationRowModel> Operation { get; set; }

        public decimal PaymentInCash { get; set; }

        public override string ToString()
        {
            string exchangeRow = string.Empty;
            foreach (var item in Operation)
            {
                if (item.TransactionSum > decimal.Zero)
                {
                    exchangeRow += item.ToString() + "\n";
                }
            }
            // The cash row is added only when some row was written, so a cash amount on its own
            // yields an empty string. Operation[0] is the first row in the list, even if its sum
            // kept it out of the output.
            if (!string.IsNullOrEmpty(exchangeRow) && PaymentInCash > decimal.Zero)
            {
                OperationRowModel operationRow = OperationRowModel.Clone(Operation[0]);
                operationRow.TransactionSum = PaymentInCash;
                // Setting both types here makes the row's ToString keep them instead of deriving
                // them from the operation type.
                operationRow.TransactionType = Enums.DeltaPro.ETransactionTypes.InternalTurnover;
                operationRow.DealDescription = "Плащане в брой";
                operationRow.TransactionVATSum = decimal.Zero;
                switch (operationRow.OperType)
                {
                    case EOperTypes.Purchase:
                    case EOperTypes.Purchase_BackReceipt:
                        operationRow.AccountingType = Enums.DeltaPro.EAccountingTypes.PaymentToProvider;
                        break;
                    // Returned cash and returns are written with a negated sum, so a cash payment
                    // of 50 appears as -50.00.
                    case EOperTypes.Purchase_ReturnedCash:
                        operationRow.AccountingType = Enums.DeltaPro.EAccountingTypes.PaymentToProvider;
                        operationRow.TransactionSum *= -1;
                        break;
                    case EOperTypes.Return:
                        operationRow.AccountingType = Enums.DeltaPro.EAccountingTypes.ClientPayment;
                        operationRow.TransactionSum *= -1;
                        break;
                    default:
                        operationRow.AccountingType = Enums.DeltaPro.EAccountingTypes.ClientPayment;
                        break;
                }
                exchangeRow += operationRow.ToString() + "\n";
            }
            return exchangeRow;
        }
    }
}
