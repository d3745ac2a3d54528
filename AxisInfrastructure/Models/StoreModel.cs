using System;
using AxisDomain.Operations.OperationElement;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A stock record (lot movement) handed to the store repository: a new one built from an
    /// operation line, or one already stored, rebuilt from its domain stock element.
    /// </summary>
    public class StoreModel : IBaseStore
    {
        /// <summary>
        /// Initializes a new stock record of an operation line.
        /// </summary>
        /// <param name="id">Record id (0 for a new record).</param>
        /// <param name="operType">Operation type that moves the stock.</param>
        /// <param name="source">Operation line the record belongs to.</param>
        /// <param name="item">Item whose stock moves.</param>
        /// <param name="qty">Quantity (negative for an outgoing movement).</param>
        /// <param name="price">Purchase price of the lot.</param>
        public StoreModel(int id, EOperTypes operType, IBaseOperationDetails source, IBaseItem item, decimal qty, decimal price)
        {
            Id = id;
            OperType = operType;
            Source = source;
            Item = item;
            Qty = qty;
            Price = price;
            Date = DateTime.Now;
        }

        /// <summary>
        /// Initializes a record that stands for a stored stock element (used to delete it).
        /// </summary>
        /// <param name="stockElement">Stock element; its Id is the stored record's id.</param>
        public StoreModel(AxisStockElement stockElement)
        {
            Id = (int)stockElement.Id;
            OperType = stockElement.OperationType;
            Qty = stockElement.Qty;
            Price = stockElement.Price;
            Date = stockElement.DateTime;
        }

        /// <inheritdoc/>
        public int Id { get; }

        /// <inheritdoc/>
        public EOperTypes OperType { get; }

        /// <inheritdoc/>
        public IBaseOperationDetails Source { get; }

        /// <inheritdoc/>
        public IBaseItem Item { get; }

        /// <inheritdoc/>
        public decimal Qty { get; }

        /// <inheritdoc/>
        public decimal Price { get; }

        /// <inheritdoc/>
        public DateTime Date { get; }

        /// <inheritdoc/>
        public override string ToString() => Id.ToString();
    }
}
