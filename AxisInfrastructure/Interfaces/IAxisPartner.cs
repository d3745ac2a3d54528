/*
 * Describes a partner with a group, cloning and casting, and data-error notifications. It raises
 * InvalidProperty with the partner, a property name and the rejected value.
 */
using BuildingBlocks.Repositories.Models;
using AxisDomain.Interfaces;
using BuildingBlocks.Services.Models;
using System;
using System.ComponentModel;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisPartner : IBasePartner,
        IAxisDomain,
        ICasting<IAxisPartner>,
        IClone<IAxisPartner>,
        INotifyDataErrorInfo
    {
        bool IsNew { get; }

        IAxisGroup Group { get; set; }

        event Action<IAxisPartner, string, object> InvalidProperty;

        /// <summary>
        /// Registers a check for a property, named by propName. invalidData reports failure, and
        /// errorDescriptionKey names the message.
        /// </summary>
        void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey);
    }
}
