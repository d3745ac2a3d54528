// Replaces the online-shop-type enum of the maker's common library. The values are the e_shop_type
// codes of the NAP audit file (Ordinance N-18).
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of online shop.
    /// </summary>
    public enum EOnlineShopTypes
    {
        /// <summary>
        /// The company's own online shop.
        /// </summary>
        OwnShop = 1,
        /// <summary>
        /// An online shop on a marketplace platform.
        /// </summary>
        Marketplace = 2
    }
}
