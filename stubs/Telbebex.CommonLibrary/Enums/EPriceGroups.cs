// Replaces the price-group enum of the maker's common library; the parts name the first price
// group three ways.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Price groups.
    /// </summary>
    public enum EPriceGroups
    {
        _1 = 1,
        Standard = _1,
        PriceGroupA = _1
    }
}
