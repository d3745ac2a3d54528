/*
 * Stage that ends the chain for a barcode no earlier stage matched. A string the validation
 * service accepts as a barcode fires the parameterless callback and returns 1 without calling the
 * base Invoke. Other strings fall through, and non-strings throw InvalidCastException.
 */
using System;
using System.Threading.Tasks;

using BuildingBlocks.Commands;
using BuildingBlocks.Services.Validation;

namespace AxisInfrastructure.Commands;

internal class ItemNotFoundByBarcode : AbstractStage
{
    private readonly IValidationService validationService;
    private readonly Action itemNotFoundByBarcodeAction;

    public ItemNotFoundByBarcode(IValidationService validationService,
        Action itemNotFoundByBarcodeAction)
    {
        this.validationService = validationService;
        this.itemNotFoundByBarcodeAction = itemNotFoundByBarcodeAction;
    }

    public override async Task<object?> Invoke(object? request)
    {
        if (request is string name)
        {
            if (validationService.IsBarcode(name))
            {
                itemNotFoundByBarcodeAction?.Invoke();

                // 1 is returned even when no callback was supplied.
                return 1;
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
