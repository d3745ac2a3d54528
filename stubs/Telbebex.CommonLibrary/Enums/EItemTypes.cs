// Replaces the item-type enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of item.
    /// </summary>
    public enum EItemTypes
    {
        Standard = 1,
        Goods = Standard,
        Excise = 2,
        Work = 3,
        Service = 4,
        LottaryTicket = 5,
        Payment = 6,
        Other = 7
    }
}
