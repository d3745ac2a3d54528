/*
 * Stage that handles non-standard and scale barcodes. It loads the non-standard barcode
 * definitions from the codes repository and lets the validation service split the scanned string
 * into an item code and a barcode value. It then looks the item up by that code and, on a hit,
 * hands the item and value to the callback and returns 1. Every other case falls through to the
 * base Invoke, and a non-string or null request throws InvalidCastException.
 */
using System;
using System.Threading.Tasks;

using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Validation;

using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Commands;

internal class IsNotStandartBarcode : AbstractStage
{
    private readonly IValidationService validationService;
    private readonly IItemRepository itemRepository;
    private readonly IItemsCodesRepository itemsCodesRepository;
    private readonly Action<IBaseItem, string> addItemToOrdersListAction;

    public IsNotStandartBarcode(
        IValidationService validationService,
        IItemRepository itemRepository,
        IItemsCodesRepository itemsCodesRepository,
        Action<IBaseItem, string> addItemToOrdersListAction)
    {
        this.validationService = validationService;
        this.itemRepository = itemRepository;
        this.itemsCodesRepository = itemsCodesRepository;
        this.addItemToOrdersListAction = addItemToOrdersListAction;
    }

    public override async Task<object?> Invoke(object? request)
    {
        if (request is string name)
        {
            // The definitions are fetched again on every call. CheckBarcode fills itemCode and
            // barcodeValue through out parameters, and they are read only when the type is
            // NotStandart or Scale.
            EBarcodeTypes barcodeType = validationService.CheckBarcode(name,
                await itemsCodesRepository.GetNotStandartBarcodesAsync(),
                out string itemCode, out string barcodeValue);

            if (barcodeType is EBarcodeTypes.NotStandart or EBarcodeTypes.Scale)
            {
                IBaseItem? foundItem = await itemRepository.GetItemByBarcodeAsync(itemCode);

                if (foundItem is not null)
                {
                    addItemToOrdersListAction?.Invoke(foundItem, barcodeValue);

                    // item found, return to a root operation
                    return 1;
                }
                else
                {
                    return await base.Invoke(request);
                }
            }
            else
            {
                return await base.Invoke(request);
            }
        }
        else
        {
            throw new InvalidCastException();
        }
    }
}
