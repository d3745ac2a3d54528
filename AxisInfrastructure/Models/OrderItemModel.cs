using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Nomenclatures;
using AxisDomain.Operations.OperationElement;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Models.BaseModels;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A line of an order: an item in one of its measures with quantity, price and discount. The line
    /// keeps its amounts in its domain <see cref="IAxisOperationProduct"/> in base units (quantity times
    /// the measure's multiplier, price divided by it); the line shows them in the chosen measure.
    /// </summary>
    public class OrderItemModel : BaseModel, IAxisOrderItem
    {
        private readonly EOperTypes operType;
        private readonly EPurchasePriceModes priceMode;
        private readonly ISettingsService settingsService;
        private readonly IValidationService validationService;
        private readonly INomenclatureHelper nomenclatureHelper;
        private readonly AxisOperationProduct product;
        private IAxisItem item;
        private IAxisItemCode selectedMeasure;
        private string note;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderItemModel"/> class.
        /// </summary>
        /// <param name="item">Item of the line.</param>
        /// <param name="operType">Type of the operation the line belongs to.</param>
        /// <param name="priceMode">How the balance price is taken from the stock lots.</param>
        /// <param name="settingsService">Settings (quantity format).</param>
        /// <param name="validationService">Validation service.</param>
        /// <param name="nomenclatureHelper">Gives the stock lots of the item.</param>
        public OrderItemModel(IAxisItem item, EOperTypes operType, EPurchasePriceModes priceMode, ISettingsService settingsService,
            IValidationService validationService, INomenclatureHelper nomenclatureHelper)
        {
            this.operType = operType;
            this.priceMode = priceMode;
            this.settingsService = settingsService;
            this.validationService = validationService;
            this.nomenclatureHelper = nomenclatureHelper;
            this.item = item;
            product = new AxisOperationProduct(item.ParseTo<AxisProduct>(), priceMode);
            selectedMeasure = item.Codes.FirstOrDefault();
            note = string.Empty;
        }

        /// <inheritdoc/>
        public event Action<IAxisOrderItem, string, object> InvalidProperty;

        #region Properties

        /// <summary>Gets the id of the line's item (0 for the empty input line).</summary>
        public int Id => item.Id;

        /// <summary>Gets the id of the stored operation line (0 until the operation is saved).</summary>
        public int DetailsId => (int)product.DetailsId;

        public IBaseItem Item => item;

        public string Code => item.Code;

        public string Barcode => selectedMeasure?.Code ?? item.Barcode;

        public string Name
        {
            get => item.Name;
            set
            {
                if (item is ItemModel itemModel)
                {
                    itemModel.Name = value;
                    this.RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public IReadOnlyList<IAxisItemCode> Measures => item.Codes;

        /// <summary>
        /// Gets or sets the measure of the line; the quantity and price keep their shown values, so
        /// the amounts in base units follow the new multiplier.
        /// </summary>
        public IAxisItemCode SelectedMeasure
        {
            get => selectedMeasure;
            set
            {
                if (value is null || value == selectedMeasure)
                {
                    return;
                }

                decimal qty = Qty;
                decimal price = Price;
                selectedMeasure = value;
                product.UpdateQty(qty * Multiplier);
                product.UpdatePrice(price / Multiplier);
                this.RaisePropertyChanged(nameof(SelectedMeasure));
                this.RaisePropertyChanged(nameof(Barcode));
                RaiseAmountsChanged();
            }
        }

        /// <summary>Gets or sets how the line's item was read (standard or scale barcode).</summary>
        public EBarcodeTypes BarcodeType { get; set; }

        public EOperationSigns Sign => operType.GetOperSign();

        /// <summary>Gets or sets the quantity in the chosen measure; a negative quantity is refused.</summary>
        public decimal Qty
        {
            get => product.Qty / Multiplier;
            set
            {
                if (value < 0)
                {
                    InvalidProperty?.Invoke(this, nameof(Qty), value);
                    return;
                }

                product.UpdateQty(value * Multiplier);
                this.RaisePropertyChanged(nameof(Qty));
                this.RaisePropertyChanged(nameof(QtyString));
                this.RaisePropertyChanged(nameof(QtyGap));
                this.RaisePropertyChanged(nameof(QtyGapString));
                RaiseAmountsChanged();
            }
        }

        /// <summary>Gets the quantity in stock in the chosen measure.</summary>
        public decimal BalanceQty => product.BalanceQty / Multiplier;

        /// <summary>Gets the counted quantity less the stock (stock-taking difference).</summary>
        public decimal QtyGap => Qty - BalanceQty;

        /// <summary>Gets or sets the quantity as the user types it; text that is no number is refused.</summary>
        public string QtyString
        {
            get => Qty.ToString(settingsService.QtyFormat, CultureInfo.CurrentCulture);
            set
            {
                if (decimal.TryParse(value?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal qty))
                {
                    Qty = qty;
                }
                else
                {
                    InvalidProperty?.Invoke(this, nameof(Qty), value);
                }
            }
        }

        public string BalanceQtyString => BalanceQty.ToString(settingsService.QtyFormat, CultureInfo.CurrentCulture);

        public string QtyGapString => QtyGap.ToString(settingsService.QtyFormat, CultureInfo.CurrentCulture);

        /// <summary>Gets the purchase price of one base unit by the operation's price mode.</summary>
        public decimal BalancePrice => product.BalancePrice;

        /// <summary>Gets or sets the price of one chosen measure; a negative price is refused.</summary>
        public decimal Price
        {
            get => product.Price * Multiplier;
            set => UpdatePrice(value);
        }

        public decimal BalanceVAT => product.BalanceVAT;

        /// <summary>Gets the VAT of one chosen measure after discount.</summary>
        public decimal VAT => product.VAT * Multiplier;

        /// <summary>
        /// Gets or sets the discount in percent (the item group's or the customer's, whichever is
        /// greater, unless set here); a value outside 0..100 (100 excluded) is refused.
        /// </summary>
        public decimal Discount
        {
            get => product.Discount;
            set
            {
                if (!NomenclatureHelper.IsDiscountValueValid(value))
                {
                    InvalidProperty?.Invoke(this, nameof(Discount), value);
                    return;
                }

                product.UpdateDiscount(value);
                this.RaisePropertyChanged(nameof(Discount));
                RaiseAmountsChanged();
            }
        }

        public decimal Amount => product.Amount;

        public string Note { get => note; set => this.RaiseAndSetIfChanged(ref note, value ?? string.Empty); }

        private decimal Multiplier => selectedMeasure is null || selectedMeasure.Multiplier <= 0 ? 1M : (decimal)selectedMeasure.Multiplier;

        #endregion

        /// <summary>
        /// Puts another item on the line: the line keeps its domain product (and its place in the
        /// operation) and takes the new item's product, price and base measure.
        /// </summary>
        public void SetItem(IAxisItem item)
        {
            decimal qty = Qty;
            this.item = item;
            selectedMeasure = item.Codes.FirstOrDefault();
            product.UpdateProduct(item.ParseTo<AxisProduct>());
            product.UpdateQty(qty * Multiplier);
            this.RaisePropertyChanged(string.Empty);
        }

        /// <inheritdoc/>
        public void UpdatePrice(decimal newPrice)
        {
            if (newPrice < 0)
            {
                InvalidProperty?.Invoke(this, nameof(Price), newPrice);
                return;
            }

            product.UpdatePrice(newPrice / Multiplier);
            this.RaisePropertyChanged(nameof(Price));
            RaiseAmountsChanged();
        }

        /// <inheritdoc/>
        public void UpdateId(int id)
        {
            product.UpdateDetailsId(id);
            this.RaisePropertyChanged(nameof(DetailsId));
        }

        /// <summary>Gets the domain product of the line (the same object each time) or this line.</summary>
        public T GetDomainModel<T>() => ParseTo<T>();

        /// <inheritdoc/>
        public void InvokePropertyChangedEvent(string propertyName) => this.RaisePropertyChanged(propertyName);

        /// <summary>Gets the line as a protocol line: counted quantity against the stock.</summary>
        public Task<IAxisPrintItem> GetPrintViewData() => Task.FromResult<IAxisPrintItem>(new PrintItemModel(DetailsId, item, BalanceQty, Qty, Sign,
            BalancePrice, Price, BalanceVAT, VAT, Discount, Amount));

        /// <inheritdoc/>
        public IAxisOrderItem Create(object baseData) => baseData is IAxisItem axisItem
            ? new OrderItemModel(axisItem, operType, priceMode, settingsService, validationService, nomenclatureHelper)
            : throw new NotImplementedException($"Casting from {baseData?.GetType()} is not implemented!");

        /// <summary>
        /// Casts to the domain product of the line (the same object), to a copy of the item's
        /// domain product, or to this line.
        /// </summary>
        public T ParseTo<T>()
        {
            if (product is T operationProduct)
            {
                return operationProduct;
            }

            if (typeof(T) == typeof(AxisProduct))
            {
                return item.ParseTo<T>();
            }

            return this is T result ? result : throw new NotImplementedException($"Casting to {typeof(T)} is not implemented!");
        }

        private void RaiseAmountsChanged()
        {
            this.RaisePropertyChanged(nameof(Price));
            this.RaisePropertyChanged(nameof(VAT));
            this.RaisePropertyChanged(nameof(Amount));
        }
    }
}
