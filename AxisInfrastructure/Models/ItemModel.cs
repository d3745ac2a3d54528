using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Nomenclatures;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Models.BaseModels;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// An item as the operation screens use it: its data, its measures (the base measure first, then
    /// the stored codes of other measures) and its domain product, which knows the stock lots and
    /// the balance price.
    /// </summary>
    public class ItemModel : BaseModel, IAxisItem
    {
        private readonly INomenclatureHelper nomenclatureHelper;
        private readonly IConfigurationService configuration;
        private readonly ObservableCollection<IAxisItemCode> codes;
        private readonly ValidationRules validation;
        private AxisProduct product;
        private IAxisGroup group;
        private IAxisVATGroup vatGroup;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemModel"/> class from a domain product.
        /// </summary>
        public ItemModel(AxisProduct product, INomenclatureHelper nomenclatureHelper, IConfigurationService configuration)
        {
            this.nomenclatureHelper = nomenclatureHelper;
            this.configuration = configuration;
            this.product = product;
            group = new GroupModel(product.Group ?? new AxisNomenclatureGroup());
            vatGroup = new VATGroupModel(product.VATGroup ?? new AxisVATGroup(0, string.Empty, string.Empty, 0M));
            codes = new ObservableCollection<IAxisItemCode> { new ItemCodeModel(0, product.Barcode, product.Measure, 1) };
            Codes = new ReadOnlyObservableCollection<IAxisItemCode>(codes);
            validation = new ValidationRules(this);
            validation.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemModel"/> class from a stored item.
        /// </summary>
        public ItemModel(IBaseItem baseItem, INomenclatureHelper nomenclatureHelper, IConfigurationService configuration)
            : this(new AxisProduct(baseItem.Id, baseItem.Name ?? string.Empty, baseItem.Code ?? string.Empty, baseItem.Barcode ?? string.Empty,
                baseItem.Measure ?? string.Empty, 0M,
                baseItem.VATGroup is null ? null : new AxisVATGroup((uint)baseItem.VATGroup.Id, baseItem.VATGroup.Name, baseItem.VATGroup.Code, baseItem.VATGroup.Value),
                baseItem.Group is null ? null : new AxisNomenclatureGroup((uint)baseItem.Group.Id, baseItem.Group.Path ?? string.Empty, baseItem.Group.Name ?? string.Empty, (decimal)baseItem.Group.Discount),
                EItemTypes.Standard, nomenclatureHelper), nomenclatureHelper, configuration)
        {
            foreach (IBaseItemCode code in baseItem.Codes ?? Enumerable.Empty<IBaseItemCode>())
            {
                if (code.Multiplier != 1 || !string.Equals(code.Measure, baseItem.Measure))
                {
                    codes.Add(new ItemCodeModel(code));
                }
            }
        }

        /// <inheritdoc/>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #region Properties

        public int Id => product.Id;

        public string Code { get => product.Code; set => Rebuild(code: value); }

        public string Barcode { get => product.Barcode; set { Rebuild(barcode: value); ((ItemCodeModel)codes[0]).Code = value; } }

        public string Name { get => product.Name; set { product.UpdateName(value); this.RaisePropertyChanged(nameof(Name)); } }

        public string Measure { get => product.Measure; set { Rebuild(measure: value); ((ItemCodeModel)codes[0]).Measure = value; } }

        /// <summary>Gets the item type.</summary>
        public EItemTypes Type => product.Type;

        public bool IsNew => product.Id == 0;

        public ReadOnlyObservableCollection<IAxisItemCode> Codes { get; }

        // The first code is the item's own barcode and measure; a stored item's codes are the additional ones.
        IEnumerable<IBaseItemCode> IBaseItem.Codes => codes.Skip(1);

        /// <summary>Gets the purchase (balance) price of one base unit by the item's price mode.</summary>
        public decimal BalancePrice => product.BalancePrice;

        /// <summary>Gets the quantity in stock.</summary>
        public decimal BalanceQty => product.BalanceQty;

        public decimal Price { get => product.Price; set { product.UpdatePrice(value); this.RaisePropertyChanged(nameof(Price)); } }

        public IAxisGroup Group
        {
            get => group;
            set
            {
                group = value ?? new GroupModel(new AxisNomenclatureGroup());
                Rebuild();
                this.RaisePropertyChanged(nameof(Group));
            }
        }

        IBaseGroup IBaseItem.Group => group;

        public IAxisVATGroup VATGroup
        {
            get => vatGroup;
            set
            {
                vatGroup = value ?? new VATGroupModel(new AxisVATGroup(0, string.Empty, string.Empty, 0M));
                Rebuild();
                this.RaisePropertyChanged(nameof(VATGroup));
            }
        }

        IBaseVATGroup IBaseItem.VATGroup => vatGroup;

        public bool HasErrors => validation.HasErrors;

        #endregion

        /// <summary>Sets how the balance price is taken from the stock lots.</summary>
        public void UpdatePurchasePriceMode(EPurchasePriceModes mode)
        {
            product.UpdatePurchasePriceMode(mode);
            this.RaisePropertyChanged(nameof(BalancePrice));
        }

        /// <summary>
        /// Applies the changes made to the item: its stock lots are read again, so the balance
        /// price follows the price mode set, and the views are told.
        /// </summary>
        public void SaveChanges()
        {
            product.RefreshStockData();
            this.RaisePropertyChanged(string.Empty);
        }

        public void AddNewCode(IAxisItemCode code) => codes.Add(code);

        public void RemoveCode(IAxisItemCode code)
        {
            // The base measure (first code) stays.
            if (codes.IndexOf(code) > 0)
            {
                codes.Remove(code);
            }
        }

        public void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey)
            => validation.Register(propName, invalidData, errorDescriptionKey);

        public IEnumerable GetErrors(string propertyName) => validation.GetErrors(propertyName);

        /// <summary>Casts to the domain product (a copy that keeps the price mode) or to this model.</summary>
        public T ParseTo<T>()
        {
            if (typeof(T) == typeof(AxisProduct))
            {
                return (T)product.Clone();
            }

            return this is T result ? result : throw new NotImplementedException($"Casting to {typeof(T)} is not implemented!");
        }

        public IAxisItem Create(object baseData) => baseData switch
        {
            AxisProduct axisProduct => new ItemModel(axisProduct, nomenclatureHelper, configuration),
            IBaseItem baseItem => new ItemModel(baseItem, nomenclatureHelper, configuration),
            _ => throw new NotImplementedException($"Casting from {baseData?.GetType()} is not implemented!")
        };

        public IAxisItem Clone()
        {
            ItemModel clone = new((AxisProduct)product.Clone(), nomenclatureHelper, configuration)
            {
                group = group.Clone(),
                vatGroup = vatGroup.Clone()
            };
            foreach (IAxisItemCode code in codes.Skip(1))
            {
                clone.codes.Add(code.Clone());
            }

            return clone;
        }

        public void Copy(IAxisItem data)
        {
            product = data.ParseTo<AxisProduct>();
            group = data.Group.Clone();
            vatGroup = data.VATGroup.Clone();
            codes.Clear();
            foreach (IAxisItemCode code in data.Codes)
            {
                codes.Add(code.Clone());
            }

            this.RaisePropertyChanged(string.Empty);
        }

        public override string ToString() => Name;

        private void Rebuild(string code = null, string barcode = null, string measure = null)
        {
            AxisProduct rebuilt = new(product.Id, product.Name, code ?? product.Code, barcode ?? product.Barcode, measure ?? product.Measure,
                product.Price, vatGroup.ParseTo<AxisVATGroup>(), group.ParseTo<AxisNomenclatureGroup>(), product.Type, nomenclatureHelper);
            rebuilt.UpdatePurchasePriceMode(product.PurchasePriceMode);
            product = rebuilt;
            this.RaisePropertyChanged(code is not null ? nameof(Code) : barcode is not null ? nameof(Barcode) : measure is not null ? nameof(Measure) : string.Empty);
        }
    }
}
