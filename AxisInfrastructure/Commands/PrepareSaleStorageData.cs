/*
 * Builds the storage lines for a client invoice when a stage receives EOperTypes.otClientInvoice,
 * and hands any other type to AbstractStage's Invoke. It detaches the shared handler from the
 * lines already in storageList and clears the list. It then adds one StorageItemModel per order
 * item with an Id above 0, with the quantity converted to base units and the price and VAT given
 * per base unit. The same list is returned as the result.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telbebex.CommonLibrary.Enums;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisDomain.Operations.OperationElement;
using Infrastructure.Extensions;
using System.Threading.Tasks;

namespace AxisInfrastructure.Commands
{
    internal class PrepareSaleStorageData : AbstractStage
    {
        private readonly IList<IBaseOperationDetails> storageList;
        private readonly IReadOnlyCollection<IAxisOrderItem> items;
        private readonly PropertyChangedEventHandler action;

        public PrepareSaleStorageData(
            IList<IBaseOperationDetails> storageList,
            IReadOnlyCollection<IAxisOrderItem> items,
            PropertyChangedEventHandler action)
        {
            this.storageList = storageList;
            this.items = items;
            this.action = action;
        }

        public override async Task<object> Invoke(object request)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request is not EOperTypes)
            {
                throw new InvalidCastException("Function parameter is not EOperTypes!");
            }

            if ((EOperTypes)request == EOperTypes.otClientInvoice)
            {
                // The loop variable casts each element to IAxisStorageItem. A line of another type
                // throws InvalidCastException.
                foreach (IAxisStorageItem item in storageList)
                {
                    item.PropertyChanged -= action;
                }
                storageList.Clear();
                foreach (IAxisOrderItem item in items)
                {
                    if (item.Id > 0)
                    {
                        // Converts to base units: 3 of a measure with Multiplier 6 gives 18.
                        decimal newQty = item.Qty * (decimal)item.SelectedMeasure.Multiplier;
                        string planedDocDetailsID = item.GetDomainModel<IAxisOperationProduct>().Id;
                        // Price is the amount per base unit (Amount 36 over newQty 18 gives 2),
                        // and VAT is divided by the multiplier. A quantity of 0 makes Amount /
                        // newQty throw DivideByZeroException.
                        IAxisStorageItem storageItem = new StorageItemModel(
                            planedDocDetailsID,
                            default,
                            item.Item,
                            newQty,
                            EOperTypes.otClientInvoice.GetOperSign(),
                            item.BalancePrice,
                            item.Amount / newQty,
                            item.BalanceVAT,
                            item.VAT / (decimal)item.SelectedMeasure.Multiplier,
                            item.Discount,
                            item.Amount,
                            item.Note,
                            null);
                        storageItem.PropertyChanged += action;
                        storageList.Add(storageItem);
                    }
                }
                return storageList;
            }
            else
            {
                return await base.Invoke(request);
            }
        }
    }
}
