/*
 * Holds one protocol line as a read-only snapshot: every value is passed to the constructor and
 * none changes afterwards. OrderItemModel.GetPrintViewData fills it with quantities and price in
 * the line's chosen measure and the balance price per base unit.
 */
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// One line of a printed protocol: the operation line with the stock balance it was counted against.
    /// </summary>
    public class PrintItemModel : IAxisPrintItem
    {
        public PrintItemModel(int id, IBaseItem item, decimal balanceQty, decimal qty, EOperationSigns sign, decimal balancePrice,
            decimal price, decimal balanceVAT, decimal vat, decimal discount, decimal amount)
        {
            Id = id;
            Item = item;
            BalanceQty = balanceQty;
            Qty = qty;
            Sign = sign;
            BalancePrice = balancePrice;
            Price = price;
            BalanceVAT = balanceVAT;
            VAT = vat;
            Discount = discount;
            Amount = amount;
            // No constructor argument carries a note, so every print line has an empty one.
            Note = string.Empty;
        }

        public int Id { get; }
        public IBaseItem Item { get; }
        public decimal BalanceQty { get; }
        public decimal Qty { get; }
        public EOperationSigns Sign { get; }
        public decimal BalancePrice { get; }
        public decimal Price { get; }
        public decimal BalanceVAT { get; }
        public decimal VAT { get; }
        public decimal Discount { get; }
        public decimal Amount { get; }
        public string Note { get; }
    }
}
