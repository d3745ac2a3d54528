/*
 * Builds the storage lines for a stock-taking protocol when a stage receives
 * EOperTypes.otStockTakeProtocol, and hands other types to AbstractStage's Invoke. It unhooks the
 * shared handler from the current lines, clears storageList, and then adds one StorageItemModel
 * per saved item (Id above 0). Each new line carries the gap between the counted and balance
 * quantities in base units and is wired to the same handler. The filled list is returned.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Telbebex.CommonLibrary.Enums;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using AxisDomain.Operations.OperationElement;
using Infrastructure.Extensions;

namespace AxisInfrastructure.Commands
{
    internal class PrepareStockTakingStorageData : AbstractStage
    {
        private readonly IList<IBaseOperationDetails> storageList;
        private readonly IReadOnlyCollection<IAxisOrderItem> items;
        private readonly PropertyChangedEventHandler action;

        public PrepareStockTakingStorageData(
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

            if ((EOperTypes)request == EOperTypes.otStockTakeProtocol)
            {
                foreach (IAxisStorageItem item in storageList)
                {
                    item.PropertyChanged -= action;
                }

                storageList.Clear();

                foreach (var item in items)
                {
                    if (item.Id > 0)
                    {
                        // Gap between counted and recorded stock in base units: counted 10,
                        // balance 7 and Multiplier 1 give 3; counted 5 against balance 7 gives -2.
                        decimal newQty = (item.Qty - item.BalanceQty) * (decimal)item.SelectedMeasure.Multiplier;
                        string planedDocDetailsID = item.GetDomainModel<IAxisOperationProduct>().Id;
                        // Unlike the sale stage, price and VAT are passed without being divided by
                        // the measure multiplier.
                        IAxisStorageItem storageItem = new StorageItemModel(
                            planedDocDetailsID,
                            default,
                            item.Item,
                            newQty,
                            EOperTypes.otStockTakeProtocol.GetOperSign(),
                            item.BalancePrice,
                            item.Price,
                            item.BalanceVAT,
                            item.VAT,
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
