/*
 * One line of an operation header. Its item can not be deleted while lines refer to it, and
 * deleting the header deletes its lines.
 */
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Entities
{
    /// <summary>
    /// An operation line row.
    /// </summary>
    public class OperationDetails : IBaseOperationDetails
    {
        public int Id { get; set; }
        public int OperationHeaderId { get; set; }

        public int ItemId { get; set; }
        public Item Item { get; set; }

        /// <summary>
        /// Quantity and money values are decimal; the SQLite provider stores them in TEXT columns,
        /// as the migration shows.
        /// </summary>
        public decimal Qty { get; set; }
        public EOperationSigns Sign { get; set; }
        public decimal BalancePrice { get; set; }
        public decimal Price { get; set; }
        public decimal BalanceVAT { get; set; }
        public decimal VAT { get; set; }
        public decimal Discount { get; set; }
        public decimal Amount { get; set; }
        public string? Note { get; set; }

        IBaseItem IBaseOperationDetails.Item => Item;
    }
}
