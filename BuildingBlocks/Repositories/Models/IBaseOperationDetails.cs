using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// One line of an operation: the item, its quantity with the stock sign, the purchase (balance)
    /// and sale prices with their VAT, the discount and the line amount.
    /// </summary>
    public interface IBaseOperationDetails
    {
        int Id { get; }
        IBaseItem Item { get; }
        decimal Qty { get; }
        EOperationSigns Sign { get; }
        decimal BalancePrice { get; }
        decimal Price { get; }
        decimal BalanceVAT { get; }
        decimal VAT { get; }
        decimal Discount { get; }
        decimal Amount { get; }
        string Note { get; }
    }
}
