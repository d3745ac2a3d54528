using System;
using System.Collections.Generic;
using System.Linq;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Nomenclatures;
using AxisDomain.Operations.OperationElement;
using AxisDomain.States;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Operations
{
    /// <summary>
    /// An operation on the stock: its lines, its customer and the stock lots it books.
    /// <see cref="Perform"/> works out the lots the operation takes (accounted: their store records go)
    /// and the lots it leaves or brings (non-synchronized: to be stored) from the stock the helper holds now.
    /// </summary>
    public abstract class AxisOperation : IDisposable
    {
        private readonly List<IAxisOperationProduct> products;
        private readonly List<AxisStockElement> nonSyncronizedStockElements;
        private readonly List<AxisStockElement> accountedStockElements;
        private readonly INomenclatureHelper helper;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisOperation"/> class.
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        /// <param name="operationSign">Sign of the operation.</param>
        /// <param name="domainMode">Domain mode.</param>
        /// <param name="lotMethod">How the stock lots are kept.</param>
        /// <param name="controlStates">Controls the operation works under.</param>
        /// <param name="priceMode">Mode purchase prices are taken by.</param>
        /// <param name="helper">Source of the stored stock.</param>
        protected AxisOperation(EOperTypes operationType, EOperationSigns operationSign, EDomainModes domainMode, ELotMethods lotMethod, List<EControlStates> controlStates, EPurchasePriceModes priceMode, INomenclatureHelper helper)
        {
            this.OperationType = operationType;
            this.OperationSign = operationSign;
            this.DomainMode = domainMode;
            this.LotMethod = lotMethod;
            this.ControlStates = controlStates;
            this.PriceMode = priceMode;
            this.helper = helper;
            this.products = new List<IAxisOperationProduct>();
            this.nonSyncronizedStockElements = new List<AxisStockElement>();
            this.accountedStockElements = new List<AxisStockElement>();
        }

        /// <summary>
        /// Raised when the stock data are read again.
        /// </summary>
        public event Action StockDataChanged;

        #region Properties

        /// <summary>Gets the type of the operation.</summary>
        public EOperTypes OperationType { get; }

        /// <summary>
        /// Gets the sign of the operation: a sale is positive, a refund negative, the others unknown, as
        /// Infrastructure's GetOperSign gives for their types, so an operation's payment and storage lines agree.
        /// </summary>
        public EOperationSigns OperationSign { get; }

        /// <summary>Gets the domain mode.</summary>
        public EDomainModes DomainMode { get; }

        /// <summary>Gets how the stock lots are kept.</summary>
        public ELotMethods LotMethod { get; }

        /// <summary>Gets the controls the operation works under.</summary>
        public IReadOnlyList<EControlStates> ControlStates { get; }

        /// <summary>Gets the mode purchase prices are taken by.</summary>
        public EPurchasePriceModes PriceMode { get; }

        /// <summary>Gets the lines of the operation, in the order they were added.</summary>
        public IReadOnlyList<IAxisOperationProduct> ProductsList => this.products;

        /// <summary>Gets the customer; null until one is set.</summary>
        public AxisCompany Customer { get; private set; }

        #endregion

        /// <summary>
        /// Adds a line, or puts it in the place of the line with the same Id. The line gets the customer's discount.
        /// </summary>
        /// <param name="product">The line.</param>
        public void AddProduct(IAxisOperationProduct product)
        {
            product.UpdateCustomerDiscount(this.Customer?.Group?.Discount ?? 0M);
            int index = this.products.FindIndex(p => p.Id == product.Id);
            if (index < 0)
            {
                this.products.Add(product);
            }
            else
            {
                this.products[index] = product;
            }
        }

        /// <summary>
        /// Removes the line with the Id of <paramref name="product"/>.
        /// </summary>
        /// <param name="product">The line.</param>
        public void RemoveProduct(IAxisOperationProduct product) => this.products.RemoveAll(p => p.Id == product.Id);

        /// <summary>
        /// Removes all lines.
        /// </summary>
        public void ClearProductsList() => this.products.Clear();

        /// <summary>
        /// Sets the customer; every line gets the discount of the customer's group.
        /// </summary>
        /// <param name="customer">The customer.</param>
        public void SetCustomer(AxisCompany customer)
        {
            this.Customer = customer;
            foreach (IAxisOperationProduct product in this.products)
            {
                product.UpdateCustomerDiscount(customer?.Group?.Discount ?? 0M);
            }
        }

        /// <summary>
        /// Works out the stock lots the operation books, line by line in list order. Stock going out is
        /// taken from the oldest lots first; a lot taken in part stays with the rest of its quantity.
        /// Stock coming in first covers lots sold short (negative), oldest first. What no lot covers
        /// becomes a negative lot at the line's purchase price. With <see cref="ELotMethods.Average"/> the
        /// lots of a product the operation touches are merged into one at their average price.
        /// </summary>
        public void Perform()
        {
            this.nonSyncronizedStockElements.Clear();
            this.accountedStockElements.Clear();
            DateTime now = DateTime.Now;

            foreach (IGrouping<long, IAxisOperationProduct> lines in this.products.GroupBy(p => p.ProductId))
            {
                List<Lot> lots = this.helper.GetStockElements(lines.Key)
                    .OrderBy(s => s.DateTime).ThenBy(s => s.Id)
                    .Select(s => new Lot(s)).ToList();
                long lastDetailsId = 0;

                foreach (IAxisOperationProduct line in lines)
                {
                    decimal movement = this.GetStockMovement(line, lots.Sum(l => l.Qty));
                    if (movement == 0)
                    {
                        continue;
                    }

                    lastDetailsId = line.DetailsId;
                    if (movement > 0)
                    {
                        movement = Take(lots.Where(l => l.Qty < 0), movement, line.DetailsId);
                        if (movement > 0)
                        {
                            lots.Add(new Lot(line.DetailsId, line.ProductId, movement, this.GetIncomePrice(line), this.OperationType, now));
                        }
                    }
                    else
                    {
                        movement = Take(lots.Where(l => l.Qty > 0), -movement, line.DetailsId);
                        if (movement > 0)
                        {
                            lots.Add(new Lot(line.DetailsId, line.ProductId, -movement, line.BalancePrice, this.OperationType, now));
                        }
                    }
                }

                if (this.LotMethod == ELotMethods.Average && lots.Any(l => l.Changed))
                {
                    decimal qty = lots.Sum(l => l.Qty);
                    List<Lot> inStock = lots.Where(l => l.Qty > 0).ToList();
                    decimal price = inStock.Count > 0 ? inStock.Sum(l => l.Qty * l.Price) / inStock.Sum(l => l.Qty) : lots[lots.Count - 1].Price;
                    this.accountedStockElements.AddRange(lots.Where(l => l.Stored is not null).Select(l => l.Stored));
                    if (qty != 0)
                    {
                        this.nonSyncronizedStockElements.Add(new AxisStockElement(lastDetailsId, lines.Key, qty, price, this.OperationType, now));
                    }

                    continue;
                }

                foreach (Lot lot in lots.Where(l => l.Changed))
                {
                    if (lot.Stored is not null)
                    {
                        this.accountedStockElements.Add(lot.Stored);
                    }

                    if (lot.Qty != 0)
                    {
                        this.nonSyncronizedStockElements.Add(new AxisStockElement(lot.Id, lot.ItemId, lot.Qty, lot.Price, lot.OperationType, lot.DateTime));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the lots <see cref="Perform"/> leaves or brings, to be stored; each Id is the operation line that books it.
        /// </summary>
        /// <returns>The lots.</returns>
        public IEnumerable<AxisStockElement> GetNonSyncronizedStockElements() => this.nonSyncronizedStockElements;

        /// <summary>
        /// Gets the stored lots <see cref="Perform"/> takes or changes, whose store records go.
        /// </summary>
        /// <returns>The lots.</returns>
        public IEnumerable<AxisStockElement> GetAccountedStockElements() => this.accountedStockElements;

        /// <summary>
        /// Reads the stock of every line again, once the booked lots are stored, and raises <see cref="StockDataChanged"/>.
        /// </summary>
        public void RefreshStockData()
        {
            this.nonSyncronizedStockElements.Clear();
            this.accountedStockElements.Clear();
            foreach (IAxisOperationProduct product in this.products)
            {
                product.RefreshStockData();
            }

            this.StockDataChanged?.Invoke();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.StockDataChanged = null;
            this.products.Clear();
            this.nonSyncronizedStockElements.Clear();
            this.accountedStockElements.Clear();
        }

        /// <summary>
        /// Gets the change of stock a line makes: positive in, negative out.
        /// </summary>
        /// <param name="product">The line.</param>
        /// <param name="balanceQty">Quantity in stock before the line.</param>
        /// <returns>The change of stock.</returns>
        protected abstract decimal GetStockMovement(IAxisOperationProduct product, decimal balanceQty);

        /// <summary>
        /// Gets the purchase price of a unit a line brings into stock. By default the line's purchase price.
        /// </summary>
        /// <param name="product">The line.</param>
        /// <returns>Price of a unit.</returns>
        protected virtual decimal GetIncomePrice(IAxisOperationProduct product) => product.BalancePrice;

        /// <summary>
        /// Takes a quantity from lots in their order, bringing each towards 0.
        /// </summary>
        /// <returns>What the lots did not cover.</returns>
        private static decimal Take(IEnumerable<Lot> lots, decimal qty, long detailsId)
        {
            foreach (Lot lot in lots)
            {
                decimal take = Math.Min(qty, Math.Abs(lot.Qty));
                lot.Qty -= Math.Sign(lot.Qty) * take;
                lot.Id = detailsId;
                lot.Changed = true;
                qty -= take;
                if (qty == 0)
                {
                    break;
                }
            }

            return qty;
        }

        /// <summary>
        /// A lot while an operation is worked out: a stored one, or one the operation brings.
        /// </summary>
        private sealed class Lot
        {
            public Lot(AxisStockElement stored)
                : this(stored.Id, stored.ItemId, stored.Qty, stored.Price, stored.OperationType, stored.DateTime)
            {
                this.Stored = stored;
                this.Changed = false;
            }

            public Lot(long id, long itemId, decimal qty, decimal price, EOperTypes operationType, DateTime dateTime)
            {
                this.Id = id;
                this.ItemId = itemId;
                this.Qty = qty;
                this.Price = price;
                this.OperationType = operationType;
                this.DateTime = dateTime;
                this.Changed = true;
            }

            public AxisStockElement Stored { get; }

            public bool Changed { get; set; }

            public long Id { get; set; }

            public long ItemId { get; }

            public decimal Qty { get; set; }

            public decimal Price { get; }

            public EOperTypes OperationType { get; }

            public DateTime DateTime { get; }
        }
    }
}
