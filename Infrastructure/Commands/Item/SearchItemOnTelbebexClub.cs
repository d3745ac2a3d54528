/*
 * Queries the search service with the barcode given at construction and returns its result as is;
 * an empty barcode or a null result passes the unchanged request to the base stage.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Search;

namespace Infrastructure.Commands.Item;

public class SearchItemOnTelbebexClub : AbstractStage
{
    private readonly ISearchService searchService;
    private readonly string barcode;

    public SearchItemOnTelbebexClub(string barcode, ISearchService searchService)
    {
        this.searchService = searchService;
        this.barcode = barcode;
    }

    public override async Task<object?> Invoke(object? request)
    {
        // Only the stored barcode drives the search; the incoming request is not read.
        if (!string.IsNullOrEmpty(barcode))
        {
            var searchResult = await searchService.GetItemData(barcode);
            if (searchResult is not null) return searchResult;
        }

        return await base.Invoke(request);
    }
}
