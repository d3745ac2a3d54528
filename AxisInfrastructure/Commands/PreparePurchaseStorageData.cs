/*
 * Stage that rebuilds a caller-owned storage list from caller-owned order items when the request
 * is a purchase document. It detaches the shared PropertyChanged handler from the old entries and
 * empties the list. It then adds one StorageItemModel per saved order item, subscribes the same
 * handler to each, and returns the list instance itself. Other operation types fall through to the
 * base Invoke, null throws ArgumentNullException, and a non-EOperTypes request throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

using AxisDomain.Operations.OperationElement;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;

using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;

using Infrastructure.Extensions;

using Telbebex.CommonLibrary.Enums;

using StorageItemModel = AxisInfrastructure.Models.StorageItemModel;

namespace AxisInfrastructure.Commands;

internal class PreparePurchaseStorageData : AbstractStage
{
    private readonly IOperationHeaderRepository headerRepository;
    private readonly IList<IBaseOperationDetails> storageList;
    private readonly IReadOnlyCollection<IAxisOrderItem> items;
    private readonly PropertyChangedEventHandler action;

    public PreparePurchaseStorageData(IOperationHeaderRepository headerRepository,
        IList<IBaseOperationDetails> storageList,
        IReadOnlyCollection<IAxisOrderItem> items,
        PropertyChangedEventHandler action)
    {
        this.headerRepository = headerRepository;
        this.storageList = storageList;
        this.items = items;
        this.action = action;
    }

    public override async Task<object?> Invoke(object? request)
    {
        if (request is not null)
        {
            if (request is EOperTypes operType)
            {
                if (operType is EOperTypes.PurchaseDocument)
                {
                    // Unsubscribing before Clear keeps the removed entries from still raising the
                    // handler. The cast expects every entry to implement IAxisStorageItem and
                    // throws InvalidCastException otherwise.
                    foreach (IBaseOperationDetails bod in storageList)
                    {
                        ((IAxisStorageItem)bod).PropertyChanged -= action;
                    }

                    storageList.Clear();

                    foreach (IAxisOrderItem orderItem in items)
                    {
                        // Order items whose Id is not above zero get no storage entry.
                        if (orderItem.Id > 0)
                        {
                            IAxisOperationProduct operationProduct = orderItem.
                                GetDomainModel<IAxisOperationProduct>();

                            // Quantity in base units: Qty 3 with a measure multiplier of 12 gives
                            // 36. A zero multiplier makes the price division below throw
                            // DivideByZeroException, and a zero Qty makes the Amount / packageQty
                            // argument throw.
                            decimal packageQty = orderItem.Qty * (decimal)orderItem.SelectedMeasure.Multiplier;
                            // The delivered price is the item's newest price (what GetItemPrice gives the next operations).
                            decimal price = orderItem.Price / (decimal)orderItem.SelectedMeasure.Multiplier;
                            // VAT for one base unit uses the product's own VAT-to-price ratio. For
                            // a product priced 10 with VAT 2 the ratio is 0.2, so a unit price of
                            // 2.5 gives 0.5. A product Price of 0 throws DivideByZeroException.
                            decimal vatSum = price * (operationProduct.VAT / operationProduct.Price);

                            // The unit price is amount over base quantity, so an amount of 90 over
                            // 36 gives 2.5. The store price is the delivered price.
                            StorageItemModel singleStorageItem = new(operationProduct.Id,
                                        0,
                                        orderItem.Item,
                                        packageQty,
                                        operType.GetOperSign(),
                                        orderItem.Amount / packageQty,
                                        price,
                                        orderItem.VAT,
                                        vatSum,
                                        orderItem.Discount,
                                        orderItem.Amount,
                                        orderItem.Note,
                                        null);

                            singleStorageItem.PropertyChanged += action;
                            storageList.Add(singleStorageItem);
                        }
                    }

                    return storageList;
                }
                else
                {
                    return await base.Invoke(request);
                }
            }
            else
            {
                throw new InvalidCastException("Function parameter is not EOperTypes!");
            }
        }
        else
        {
            throw new ArgumentNullException(nameof(request));
        }
    }
}
