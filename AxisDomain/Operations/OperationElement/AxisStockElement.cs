using System;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Operations.OperationElement
{
    /// <summary>
    /// A stock lot: a quantity of a product at a purchase price. A negative quantity is stock sold that was not in store.
    /// </summary>
    public class AxisStockElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisStockElement"/> class.
        /// </summary>
        /// <param name="id">For a stored lot the id of its store record; for a lot an operation books, the id of the operation line it books.</param>
        /// <param name="itemId">Id of the product.</param>
        /// <param name="qty">Quantity.</param>
        /// <param name="price">Purchase price of a unit.</param>
        /// <param name="operationType">Type of the operation that brought the lot.</param>
        /// <param name="dateTime">Date of the lot; lots are taken oldest first.</param>
        public AxisStockElement(long id, long itemId, decimal qty, decimal price, EOperTypes operationType, DateTime dateTime)
        {
            this.Id = id;
            this.ItemId = itemId;
            this.Qty = qty;
            this.Price = price;
            this.OperationType = operationType;
            this.DateTime = dateTime;
        }

        /// <summary>Gets the id: of the store record, or of the operation line that books the lot.</summary>
        public long Id { get; }

        /// <summary>Gets the id of the product.</summary>
        public long ItemId { get; }

        /// <summary>Gets the quantity.</summary>
        public decimal Qty { get; }

        /// <summary>Gets the purchase price of a unit.</summary>
        public decimal Price { get; }

        /// <summary>Gets the type of the operation that brought the lot.</summary>
        public EOperTypes OperationType { get; }

        /// <summary>Gets the date of the lot.</summary>
        public DateTime DateTime { get; }
    }
}
