/*
 * Stage for standard barcodes. If the validation service accepts the string as a barcode, the item
 * is looked up by it and, when found, passed to the callback, and 1 is returned. Non-barcodes and
 * unknown barcodes fall through to the base Invoke, and non-string requests throw
 * InvalidCastException.
 */
using System;
using System.Threading.Tasks;

using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Validation;

namespace AxisInfrastructure.Commands;

internal class IsStandartBarcode : AbstractStage
{
    private readonly IValidationService validationService;
    private readonly IItemRepository itemRepository;
    private readonly Action<IBaseItem> addItemToOrdersListAction;

    public IsStandartBarcode(
        IValidationService validationService,
        IItemRepository itemRepository,
        Action<IBaseItem> addItemToOrdersListAction)
    {
        this.validationService = validationService;
        this.itemRepository = itemRepository;
        this.addItemToOrdersListAction = addItemToOrdersListAction;
    }

    public override async Task<object?> Invoke(object? request)
    {
        if (request is string name)
        {
            if (validationService.IsBarcode(name))
            {
                // Trim('\n') strips newlines from both ends, only for the lookup. IsBarcode above
                // saw the untrimmed string, and the base Invoke also receives it untrimmed.
                IBaseItem? foundItem = await itemRepository.GetItemByBarcodeAsync(name.Trim('\n'));
                if (foundItem is not null)
                {
                    addItemToOrdersListAction?.Invoke(foundItem);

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
