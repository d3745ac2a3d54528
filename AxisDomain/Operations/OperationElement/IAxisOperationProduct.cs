using AxisDomain.Nomenclatures;

namespace AxisDomain.Operations.OperationElement
{
    /// <summary>
    /// A line of an operation: a product with its quantity, price and discount.
    /// </summary>
    public interface IAxisOperationProduct
    {
        /// <summary>Gets the unique identifier of the line.</summary>
        string Id { get; }

        /// <summary>Gets the id of the product.</summary>
        long ProductId { get; }

        /// <summary>Gets the id of the stored operation line; 0 until the line is stored.</summary>
        long DetailsId { get; }

        /// <summary>Gets the quantity.</summary>
        decimal Qty { get; }

        /// <summary>Gets the price of a unit (VAT included).</summary>
        decimal Price { get; }

        /// <summary>Gets the discount in percent.</summary>
        decimal Discount { get; }

        /// <summary>Gets the VAT of a unit after the discount.</summary>
        decimal VAT { get; }

        /// <summary>Gets the amount: quantity times price less the discount.</summary>
        decimal Amount { get; }

        /// <summary>Gets the quantity of the product in stock.</summary>
        decimal BalanceQty { get; }

        /// <summary>Gets the purchase price of a unit by the line's price mode.</summary>
        decimal BalancePrice { get; }

        /// <summary>Gets the VAT of <see cref="BalancePrice"/>.</summary>
        decimal BalanceVAT { get; }

        /// <summary>
        /// Replaces the product of the line; the line takes the product's price.
        /// </summary>
        /// <param name="product">New product.</param>
        void UpdateProduct(AxisProduct product);

        /// <summary>
        /// Changes the quantity.
        /// </summary>
        /// <param name="qty">New quantity.</param>
        void UpdateQty(decimal qty);

        /// <summary>
        /// Changes the price of a unit.
        /// </summary>
        /// <param name="price">New price.</param>
        void UpdatePrice(decimal price);

        /// <summary>
        /// Sets the discount of the line; until then the line gets the larger of its group's and the customer's discount.
        /// </summary>
        /// <param name="discount">Discount in percent.</param>
        void UpdateDiscount(decimal discount);

        /// <summary>
        /// Sets the discount of the operation's customer.
        /// </summary>
        /// <param name="discount">Discount in percent.</param>
        void UpdateCustomerDiscount(decimal discount);

        /// <summary>
        /// Sets the id of the stored operation line.
        /// </summary>
        /// <param name="id">Id of the stored line.</param>
        void UpdateDetailsId(long id);

        /// <summary>
        /// Reads the product's stock again.
        /// </summary>
        void RefreshStockData();
    }
}
