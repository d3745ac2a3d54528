/*
 * Stage that passes a string request to the callback, if one was given, and then returns the base
 * Invoke result. Any non-string request, including null, throws InvalidCastException.
 */
using System;
using System.Threading.Tasks;

using BuildingBlocks.Commands;

namespace AxisInfrastructure.Commands;

internal class AddItemsToItemsList : AbstractStage
{
    private readonly Action<string> addItemsToItemsListAction;

    public AddItemsToItemsList(Action<string> addItemsToItemsListAction)
    {
        this.addItemsToItemsListAction = addItemsToItemsListAction;
    }

    public override async Task<object?> Invoke(object? request)
    {
        if (request is string name)
        {
            addItemsToItemsListAction?.Invoke(name);
            return await base.Invoke(request);
        }
        else
        {
            throw new InvalidCastException();
        }
    }
}
