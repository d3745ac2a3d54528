/*
 * Holds one storage line item whose values are set once by the constructor and exposed read-only.
 * The constructor maps purchasePrice to BalancePrice, salePrice to Price and orderId to
 * UniqueIdentifier, then adds the item to the given header's Details. After that, only Id can
 * change, through UpdateId, which is the sole place PropertyChanged is raised.
 */
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;
using System.ComponentModel;

namespace AxisInfrastructure.Models
{
    public class StorageItemModel: IAxisStorageItem
    {
        public StorageItemModel(string orderId, int id, IBaseItem item, decimal qty, EOperationSigns sign, decimal purchasePrice,
                    decimal salePrice, decimal balanceVAT, decimal vAT, decimal discount, decimal amount, string note, IBaseOperationHeader operationHeader)
        {
            UniqueIdentifier = orderId;
            Id = id;
            Item = item;
            Qty = qty;
            Sign = sign;
            BalancePrice = purchasePrice;
            Price = salePrice;
            BalanceVAT = balanceVAT;
            VAT = vAT;
            Discount = discount;
            Amount = amount;
            Note = note;
            // Registration in the header is the last step, so the item joins Details with every
            // value already set; a null header leaves the item unattached.
            operationHeader?.Details.Add(this);
        }

        public string UniqueIdentifier { get; private set; }
        public int Id { get; private set; }
        public IBaseItem Item { get; private set; }
        public decimal Qty { get; private set; }
        public EOperationSigns Sign { get; private set; }
        public decimal BalancePrice { get; private set; }
        public decimal Price { get; private set; }
        public decimal BalanceVAT { get; private set; }
        public decimal VAT { get; private set; }
        public decimal Discount { get; private set; }
        public decimal Amount { get; private set; }
        public string Note { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets the item take a new Id after construction while notifying PropertyChanged
        /// listeners.
        /// </summary>
        public void UpdateId(int newId)
        {
            this.Id = newId;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Id)));
        }
    }
}
