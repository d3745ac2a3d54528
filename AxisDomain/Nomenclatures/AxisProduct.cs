using System;
using System.Collections.Generic;
using System.Linq;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Operations.OperationElement;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Nomenclatures
{
    /// <summary>
    /// A product (good or service) with its sale price, VAT group, group and, through the nomenclature helper, its stock lots.
    /// </summary>
    public class AxisProduct : IAxisDomain, ICloneable
    {
        private readonly INomenclatureHelper helper;
        private IReadOnlyList<AxisStockElement> stockElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisProduct"/> class without stock data.
        /// </summary>
        /// <param name="id">Id of the product.</param>
        /// <param name="name">Name.</param>
        /// <param name="code">Code.</param>
        /// <param name="barcode">Barcode.</param>
        /// <param name="measure">Measure.</param>
        /// <param name="price">Sale price (VAT included).</param>
        /// <param name="vat">VAT group.</param>
        /// <param name="group">Group of the product; may be null.</param>
        /// <param name="type">Type of the product.</param>
        public AxisProduct(int id, string name, string code, string barcode, string measure, decimal price, AxisVATGroup vat, AxisNomenclatureGroup group, EItemTypes type)
            : this(id, name, code, barcode, measure, price, vat, group, type, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisProduct"/> class.
        /// </summary>
        /// <param name="id">Id of the product.</param>
        /// <param name="name">Name.</param>
        /// <param name="code">Code.</param>
        /// <param name="barcode">Barcode.</param>
        /// <param name="measure">Measure.</param>
        /// <param name="price">Sale price (VAT included).</param>
        /// <param name="vat">VAT group.</param>
        /// <param name="group">Group of the product; may be null.</param>
        /// <param name="type">Type of the product.</param>
        /// <param name="helper">Source of the product's stock lots; without it the product has no stock.</param>
        public AxisProduct(int id, string name, string code, string barcode, string measure, decimal price, AxisVATGroup vat, AxisNomenclatureGroup group, EItemTypes type, INomenclatureHelper helper)
        {
            this.Id = id;
            this.Name = name;
            this.Code = code;
            this.Barcode = barcode;
            this.Measure = measure;
            this.Price = price;
            this.VATGroup = vat;
            this.Group = group;
            this.Type = type;
            this.helper = helper;
            this.PurchasePriceMode = EPurchasePriceModes.ByLots;
        }

        #region Properties

        /// <summary>Gets the id.</summary>
        public int Id { get; private set; }

        /// <summary>Gets the name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the code.</summary>
        public string Code { get; private set; }

        /// <summary>Gets the barcode.</summary>
        public string Barcode { get; private set; }

        /// <summary>Gets the measure.</summary>
        public string Measure { get; private set; }

        /// <summary>Gets the sale price (VAT included).</summary>
        public decimal Price { get; private set; }

        /// <summary>Gets the VAT group.</summary>
        public AxisVATGroup VATGroup { get; private set; }

        /// <summary>Gets the group; may be null.</summary>
        public AxisNomenclatureGroup Group { get; private set; }

        /// <summary>Gets the type of the product.</summary>
        public EItemTypes Type { get; private set; }

        /// <summary>Gets the mode <see cref="BalancePrice"/> is taken by.</summary>
        public EPurchasePriceModes PurchasePriceMode { get; private set; }

        /// <summary>
        /// Gets the stock lots of the product, read from the helper on first use and on <see cref="RefreshStockData"/>.
        /// </summary>
        public IReadOnlyList<AxisStockElement> StockElements => this.stockElements ??= this.helper?.GetStockElements(this.Id) ?? Array.Empty<AxisStockElement>();

        /// <summary>Gets the quantity in stock: the sum of the lots.</summary>
        public decimal BalanceQty => this.StockElements.Sum(s => s.Qty);

        /// <summary>Gets the purchase price of one unit by <see cref="PurchasePriceMode"/>.</summary>
        public decimal BalancePrice => this.GetBalancePrice(this.PurchasePriceMode, 1M);

        #endregion

        /// <summary>
        /// Gets the purchase price of a unit of <paramref name="qty"/> by a price mode. Lots with no positive
        /// quantity are left out; without such lots the price is 0.
        /// </summary>
        /// <param name="mode">Price mode.</param>
        /// <param name="qty">Quantity the price is for; ByLots takes it from the oldest lots first and prices what no lot covers at the newest lot's price.</param>
        /// <returns>Price of a unit.</returns>
        public decimal GetBalancePrice(EPurchasePriceModes mode, decimal qty)
        {
            List<AxisStockElement> lots = this.StockElements.Where(s => s.Qty > 0).OrderBy(s => s.DateTime).ThenBy(s => s.Id).ToList();
            if (lots.Count == 0)
            {
                return 0M;
            }

            switch (mode)
            {
                case EPurchasePriceModes.ByLots:
                    decimal rest = qty > 0 ? qty : 1M;
                    decimal cost = 0M;
                    decimal taken = 0M;
                    foreach (AxisStockElement lot in lots)
                    {
                        decimal take = Math.Min(rest, lot.Qty);
                        cost += take * lot.Price;
                        taken += take;
                        rest -= take;
                        if (rest == 0)
                        {
                            break;
                        }
                    }

                    cost += rest * lots[lots.Count - 1].Price;
                    return cost / (taken + rest);
                case EPurchasePriceModes.ByCurentLotsPrice:
                    return lots.Sum(s => s.Qty * s.Price) / lots.Sum(s => s.Qty);
                case EPurchasePriceModes.Last:
                    return lots[lots.Count - 1].Price;
                default:
                    throw new NotImplementedException($"Price mode '{mode}' is not implemented.");
            }
        }

        /// <summary>
        /// Reads the stock lots from the helper again.
        /// </summary>
        public void RefreshStockData() => this.stockElements = null;

        /// <summary>
        /// Changes the mode <see cref="BalancePrice"/> is taken by.
        /// </summary>
        /// <param name="mode">New mode.</param>
        public void UpdatePurchasePriceMode(EPurchasePriceModes mode) => this.PurchasePriceMode = mode;

        /// <summary>
        /// Changes the sale price.
        /// </summary>
        /// <param name="price">New price.</param>
        public void UpdatePrice(decimal price) => this.Price = price;

        /// <summary>
        /// Changes the name.
        /// </summary>
        /// <param name="name">New name.</param>
        public void UpdateName(string name) => this.Name = name;

        /// <summary>
        /// Gets the VAT a price of this product includes, at the product's VAT group rate.
        /// </summary>
        /// <param name="price">Price with VAT.</param>
        /// <returns>VAT part of the price; 0 without a VAT group.</returns>
        public decimal GetVAT(decimal price) => this.VATGroup?.GetVAT(price) ?? 0M;

        /// <summary>
        /// Copies the product with its own VAT group and group; the stock is read again on first use.
        /// </summary>
        /// <returns>The copy.</returns>
        public object Clone()
        {
            AxisProduct copy = (AxisProduct)this.MemberwiseClone();
            copy.VATGroup = this.VATGroup?.Clone() as AxisVATGroup;
            copy.Group = this.Group?.Clone() as AxisNomenclatureGroup;
            copy.stockElements = null;
            return copy;
        }
    }
}
