using System;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A stock movement: a quantity of an item at a price, booked by an operation line.
    /// </summary>
    public interface IBaseStore
    {
        int Id { get; }
        EOperTypes OperType { get; }

        /// <summary>
        /// The operation line that booked the movement (may be null).
        /// </summary>
        IBaseOperationDetails Source { get; }
        IBaseItem Item { get; }
        decimal Qty { get; }
        decimal Price { get; }
        DateTime Date { get; }
    }
}
