/*
 * Presents one node of a nomenclature group tree for editing, keeping its data in a wrapped
 * AxisNomenclatureGroup and its tree links in a parent reference and a child collection. Id, Name,
 * Path and Discount write straight into the domain group. The discount is checked first by
 * NomenclatureHelper, and a refused value only raises InvalidDiscountValue. Child collection
 * changes and validation error changes are forwarded as this model's own events. ParseTo hands out
 * a copy of the domain group, which ItemModel uses when it rebuilds its product.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using AxisDomain.Nomenclatures;
using AxisInfrastructure.Helpers;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Models.BaseModels;
using ReactiveUI;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A node of the items or partners group tree; wraps an <see cref="AxisNomenclatureGroup"/>, every
    /// property reads from and writes through to that domain object.
    /// </summary>
    public class GroupModel : BaseModel, IAxisGroup
    {
        private readonly AxisNomenclatureGroup group;
        private readonly ObservableCollection<IAxisGroup> children;
        private readonly ValidationRules validation;
        private IAxisGroup parent;
        private bool isExpanded;

        public GroupModel(AxisNomenclatureGroup group)
        {
            this.group = group;
            children = new ObservableCollection<IAxisGroup>();
            // Re-raises child collection changes with this node as sender, so listeners see the
            // node rather than the inner collection.
            children.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
            validation = new ValidationRules(this);
            // Validation error changes are likewise raised with this model as sender.
            validation.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
        }

        /// <summary>Initializes a new instance of the <see cref="GroupModel"/> class from a stored group.</summary>
        public GroupModel(IBaseGroup baseGroup)
            : this(new AxisNomenclatureGroup((uint)baseGroup.Id, baseGroup.Path ?? string.Empty, baseGroup.Name ?? string.Empty, (decimal)baseGroup.Discount))
        {
        }

        /// <inheritdoc/>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <inheritdoc/>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <inheritdoc/>
        public event Action<IAxisGroup, double> InvalidDiscountValue;

        #region Properties

        /// <summary>
        /// The id is stored as uint in the domain group; IsNew is raised too since it is true
        /// exactly when the id is 0.
        /// </summary>
        public int Id { get => (int)group.Id; set { group.UpdateId((uint)value); this.RaisePropertyChanged(nameof(Id)); this.RaisePropertyChanged(nameof(IsNew)); } }

        public string Name { get => group.Name; set { group.UpdateName(value); this.RaisePropertyChanged(nameof(Name)); } }

        public string Path { get => group.Path; set { group.UpdatePath(value); this.RaisePropertyChanged(nameof(Path)); } }

        /// <summary>
        /// Gets or sets the discount in percent; a value outside 0..100 (100 excluded) is refused and
        /// reported through <see cref="InvalidDiscountValue"/>.
        /// </summary>
        public double Discount
        {
            get => (double)group.Discount;
            set
            {
                // A refused value leaves the stored discount as it was and raises no property
                // change, only the event with the value tried.
                if (!NomenclatureHelper.IsDiscountValueValid((decimal)value))
                {
                    InvalidDiscountValue?.Invoke(this, value);
                    return;
                }

                group.UpdateDiscount((decimal)value);
                this.RaisePropertyChanged(nameof(Discount));
                // DiscountValidation shows the same discount as text, so it is refreshed too.
                this.RaisePropertyChanged(nameof(DiscountValidation));
            }
        }

        /// <summary>Gets or sets the discount as the user types it.</summary>
        public string DiscountValidation
        {
            // Shown in the current culture, so 12.5 may read "12,5".
            get => group.Discount.ToString(CultureInfo.CurrentCulture);
            set
            {
                // The text is checked first, then commas become dots and it is parsed invariantly,
                // so "12,5" and "12.5" both give 12.5; the Discount setter then checks the number
                // again.
                if (NomenclatureHelper.IsDiscountValueValid(value))
                {
                    Discount = (double)decimal.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                else
                {
                    // No number could be read from the text, so NaN is reported in place of a
                    // value.
                    InvalidDiscountValue?.Invoke(this, double.NaN);
                }
            }
        }

        public bool IsNew => group.Id == 0;

        public bool IsExpanded { get => isExpanded; set => this.RaiseAndSetIfChanged(ref isExpanded, value); }

        public IAxisGroup Parent => parent;

        public IReadOnlyCollection<IAxisGroup> Children => children;

        public bool HasErrors => validation.HasErrors;

        #endregion

        /// <summary>
        /// Only the reference changes; the child lists of the old and new parent are left as they
        /// are.
        /// </summary>
        public void UpdateParent(IAxisGroup parent)
        {
            this.parent = parent;
            this.RaisePropertyChanged(nameof(Parent));
        }

        public void AddChild(IAxisGroup child)
        {
            // The parent is set before the add, so CollectionChanged handlers already see the
            // child's new parent; the child is not removed from any earlier parent.
            child.UpdateParent(this);
            children.Add(child);
        }

        public void RemoveChild(IAxisGroup child)
        {
            // The parent is cleared only when the child was actually in this node.
            if (children.Remove(child))
            {
                child.UpdateParent(null);
            }
        }

        /// <summary>
        /// Removes all children without clearing their Parent references.
        /// </summary>
        public void Clear() => children.Clear();

        /// <summary>
        /// Registers a rule checked by ValidationRules under the property name, with the key of its
        /// error text.
        /// </summary>
        public void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey)
            => validation.Register(propName, invalidData, errorDescriptionKey);

        public IEnumerable GetErrors(string propertyName) => validation.GetErrors(propertyName);

        /// <summary>Casts to the domain group (a copy) or to this model.</summary>
        public T ParseTo<T>()
        {
            if (typeof(T) == typeof(AxisNomenclatureGroup))
            {
                // A copy, so changes made to the returned group do not reach this model.
                return (T)group.Clone();
            }

            return this is T result ? result : throw new NotImplementedException($"Casting to {typeof(T)} is not implemented!");
        }

        /// <summary>
        /// Builds a new model from the given data without using this instance's state; any other
        /// type throws.
        /// </summary>
        public IAxisGroup Create(object baseData) => baseData switch
        {
            AxisNomenclatureGroup axisGroup => new GroupModel(axisGroup),
            IBaseGroup baseGroup => new GroupModel(baseGroup),
            _ => throw new NotImplementedException($"Casting from {baseData?.GetType()} is not implemented!")
        };

        public IAxisGroup Clone()
        {
            // The clone gets a copied domain group and the same expand state, but starts with no
            // children.
            GroupModel clone = new((AxisNomenclatureGroup)group.Clone()) { IsExpanded = isExpanded };
            // It keeps the same parent reference, although that parent does not list the clone as
            // a child.
            clone.UpdateParent(parent);
            return clone;
        }

        public void Copy(IAxisGroup data)
        {
            // Each value goes through its setter, so every change is notified and a discount the
            // helper refuses is reported and not copied; parent and children are not copied.
            Id = data.Id;
            Name = data.Name;
            Path = data.Path;
            Discount = data.Discount;
        }

        public override string ToString() => Name;
    }
}
