/*
 * Describes the company as a partner that can be cloned to an IBasePartner. It adds online-shop
 * details and a way to register validation rules for its properties.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using System;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisCompany : IBasePartner, IClone<IBasePartner>
    {
        string OnlineShopNumber { get; }
        IKeyValue ShopType { get; }
        string OnlineShopDomainName { get; }
        /// <summary>
        /// Registers a check for a property: the invalidData function reports whether the value is
        /// invalid, and errorDescriptionKey names the text shown when it is.
        /// </summary>
        void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey);
    }
}
