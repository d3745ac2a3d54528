/*
 * Builds the storage lines for a client return when a stage receives EOperTypes.otClientReturn,
 * and hands any other operation type to AbstractStage's Invoke. It first detaches the shared
 * PropertyChanged handler from every line already in storageList and clears the list. It then
 * refills the list with one StorageItemModel per saved order item, taking the unit price and VAT
 * from the item's stored product, and wires each new line to the same handler. The list passed to
 * the constructor is filled in place and also returned as the result.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Repositories;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telbebex.CommonLibrary.Enums;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using Infrastructure.Extensions;
using AxisDomain.Operations.OperationElement;
using System.Threading.Tasks;

namespace AxisInfrastructure.Commands
{
    internal class PrepareRefundOperationStorageData : AbstractStage
    {
        private readonly IOperationHeaderRepository headerRepository;
        private readonly IList<IBaseOperationDetails> storageList;
        private readonly IReadOnlyCollection<IAxisOrderItem> items;
        /// <summary>
        /// Handler attached to every line this stage adds. It is detached again before the list is
        /// cleared, so lines from an earlier run stop raising it.
        /// </summary>
        private readonly PropertyChangedEventHandler action;

        public PrepareRefundOperationStorageData(
            IOperationHeaderRepository headerRepository,
            IList<IBaseOperationDetails> storageList,
            IReadOnlyCollection<IAxisOrderItem> items,
            PropertyChangedEventHandler action)
        {
            this.headerRepository = headerRepository;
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

            if ((EOperTypes)request == EOperTypes.otClientReturn)
            {
                // The cast assumes every line in the list is a StorageItemModel. Any other
                // IBaseOperationDetails here throws InvalidCastException.
                foreach (var item in storageList)
                {
                    ((StorageItemModel)item).PropertyChanged -= action;
                }

                storageList.Clear();

                foreach (var item in items)
                {
                    // Items with an Id of 0 or less are left out. Per IAxisOrderItem.UpdateId, the
                    // id comes from the stored operation line, so only lines that were already
                    // saved are returned.
                    if (item.Id > 0)
                    {
                        IAxisOperationProduct axisItem = item.GetDomainModel<IAxisOperationProduct>();
                        // Quantity in base units: 2 of a measure whose Multiplier is 12 gives 24.
                        decimal newQty = item.Qty * (decimal)item.SelectedMeasure.Multiplier;
                        // Unit price of the stored product line: Amount 30 over Qty 3 gives 10. A
                        // stored Qty of 0 makes the decimal division throw DivideByZeroException.
                        decimal balancePrice = axisItem.Amount / axisItem.Qty;
                        // Scales the stored VAT by the ratio of stored VAT to stored price. For
                        // example, balancePrice 8, VAT 2 and Price 10 give 8 × 0.2 = 1.6. A stored
                        // Price of 0 throws.
                        decimal balanceVAT = balancePrice * (axisItem.VAT / axisItem.Price);
                        // The first argument is the stored product's id, so the return line points
                        // back to the original line. The sign comes from
                        // otClientReturn.GetOperSign().
                        IAxisStorageItem storageItem = new StorageItemModel(
                            axisItem.Id,
                            default,
                            item.Item,
                            newQty,
                            EOperTypes.otClientReturn.GetOperSign(),
                            axisItem.BalancePrice,
                            balancePrice,
                            axisItem.BalanceVAT,
                            balanceVAT,
                            item.Discount,
                            item.Amount,
                            item.Note,
                            null);
                        (storageItem as IAxisStorageItem).PropertyChanged += action;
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
