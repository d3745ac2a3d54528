using System;
using AxisDomain.Enums;
using AxisDomain.Nomenclatures;

namespace AxisDomain.Operations.OperationElement
{
    /// <summary>
    /// A line of an operation around an <see cref="AxisProduct"/>.
    /// </summary>
    public class AxisOperationProduct : IAxisOperationProduct
    {
        private readonly EPurchasePriceModes priceMode;
        private decimal? discount;
        private decimal customerDiscount;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisOperationProduct"/> class with quantity 0 at the product's price.
        /// </summary>
        /// <param name="product">Product of the line.</param>
        /// <param name="priceMode">Mode the purchase price is taken by.</param>
        public AxisOperationProduct(AxisProduct product, EPurchasePriceModes priceMode)
        {
            this.Id = Guid.NewGuid().ToString();
            this.Product = product;
            this.Price = product.Price;
            this.priceMode = priceMode;
        }

        /// <summary>Gets the product of the line.</summary>
        public AxisProduct Product { get; private set; }

        /// <inheritdoc/>
        public string Id { get; }

        /// <inheritdoc/>
        public long ProductId => this.Product.Id;

        /// <inheritdoc/>
        public long DetailsId { get; private set; }

        /// <inheritdoc/>
        public decimal Qty { get; private set; }

        /// <inheritdoc/>
        public decimal Price { get; private set; }

        /// <inheritdoc/>
        public decimal Discount => this.discount ?? Math.Max(this.Product.Group?.Discount ?? 0M, this.customerDiscount);

        /// <inheritdoc/>
        public decimal VAT => this.Product.GetVAT(this.Price * (100M - this.Discount) / 100M);

        /// <inheritdoc/>
        public decimal Amount => this.Qty * this.Price * (100M - this.Discount) / 100M;

        /// <inheritdoc/>
        public decimal BalanceQty => this.Product.BalanceQty;

        /// <inheritdoc/>
        public decimal BalancePrice => this.Product.GetBalancePrice(this.priceMode, this.Qty);

        /// <inheritdoc/>
        public decimal BalanceVAT => this.Product.GetVAT(this.BalancePrice);

        /// <inheritdoc/>
        public void UpdateProduct(AxisProduct product)
        {
            this.Product = product;
            this.Price = product.Price;
        }

        /// <inheritdoc/>
        public void UpdateQty(decimal qty) => this.Qty = qty;

        /// <inheritdoc/>
        public void UpdatePrice(decimal price) => this.Price = price;

        /// <inheritdoc/>
        public void UpdateDiscount(decimal discount) => this.discount = discount;

        /// <inheritdoc/>
        public void UpdateCustomerDiscount(decimal discount) => this.customerDiscount = discount;

        /// <inheritdoc/>
        public void UpdateDetailsId(long id) => this.DetailsId = id;

        /// <inheritdoc/>
        public void RefreshStockData() => this.Product.RefreshStockData();
    }
}
