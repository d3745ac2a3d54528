/*
 * A stock movement row. Its item can not be deleted while movements exist. Deleting the operation
 * line held in Source only clears SourceId, so the movement is kept.
 */
using System;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Entities
{
    /// <summary>
    /// A stock movement row.
    /// </summary>
    public class Store : IBaseStore
    {
        public int Id { get; set; }
        public EOperTypes OperType { get; set; }

        /// <summary>
        /// Nullable so that the SetNull rule can clear it.
        /// </summary>
        public int? SourceId { get; set; }
        public OperationDetails Source { get; set; }

        public int ItemId { get; set; }
        public Item Item { get; set; }

        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public DateTime Date { get; set; }

        IBaseOperationDetails IBaseStore.Source => Source;
        IBaseItem IBaseStore.Item => Item;
    }
}
