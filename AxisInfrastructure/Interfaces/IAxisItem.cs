/*
 * Describes a stock item with a balance price, an editable price, a group, a VAT group and a
 * read-only list of codes. Codes are changed only through AddNewCode and RemoveCode.
 */
using BuildingBlocks.Repositories.Models;
using AxisDomain.Interfaces;
using BuildingBlocks.Services.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisItem : IBaseItem,
        IAxisDomain,
        ICasting<IAxisItem>,
        IClone<IAxisItem>,
        INotifyDataErrorInfo
    {
        bool IsNew { get; }

        ReadOnlyObservableCollection<IAxisItemCode> Codes { get; }

        decimal BalancePrice { get; }
        decimal Price { get; set; }

        IAxisGroup Group { get; set; }
        IAxisVATGroup VATGroup { get; set; }

        void AddNewCode(IAxisItemCode code);
        void RemoveCode(IAxisItemCode code);
        void RegisterValidationData<PropertyTypes>(string propName, Func<bool> invalidData, string errorDescriptionKey);
    }
}
