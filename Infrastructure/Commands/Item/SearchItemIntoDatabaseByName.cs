/*
 * Looks up an item by the name given at construction and returns it as an item model; an empty
 * name or a miss passes the unchanged request to the base stage.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Models;
using Infrastructure.Models.BaseModels;

namespace Infrastructure.Commands.Item;

public class SearchItemIntoDatabaseByName : AbstractStage
{
    private readonly IItemRepository itemRepository;
    private readonly string name;

    public SearchItemIntoDatabaseByName(string name, IItemRepository itemRepository)
    {
        this.itemRepository = itemRepository;
        this.name = name;
    }

    public override async Task<object?> Invoke(object? request)
    {
        if (!string.IsNullOrEmpty(name))
        {
            var searchResult = await itemRepository.GetItemByKeyAsync(name);
            // A hit is converted through ItemModel's ICasting<IItem> implementation before being
            // returned.
            if (searchResult is not null) return ((ICasting<IItem>)new ItemModel()).Create(searchResult);
        }

        return await base.Invoke(request);
    }
}
