/*
 * Describes a product group as a tree node with a parent and children that can be expanded in a
 * view. It raises collection-change and data-error notifications and can be cloned or cast.
 */
using BuildingBlocks.Repositories.Models;
using AxisDomain.Interfaces;
using BuildingBlocks.Services.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisGroup : IBaseGroup,
        IAxisDomain,
        ICasting<IAxisGroup>,
        IClone<IAxisGroup>,
        INotifyCollectionChanged,
        INotifyDataErrorInfo
    {
        string DiscountValidation { get; set; }
        bool IsNew { get; }

        bool IsExpanded { get; set; }
        IAxisGroup Parent { get; }
        IReadOnlyCollection<IAxisGroup> Children { get; }
        /// <summary>
        /// Raised with the group and the rejected value when a discount is not accepted.
        /// </summary>
        event Action<IAxisGroup, double> InvalidDiscountValue;

        /// <summary>
        /// UpdateParent, AddChild, RemoveChild and Clear are the members that change the tree.
        /// Parent and Children are read-only.
        /// </summary>
        void UpdateParent(IAxisGroup parent);

        void AddChild(IAxisGroup child);

        void RemoveChild(IAxisGroup child);

        void Clear();
        void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey);
    }
}
