using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    /// <summary>
    /// AllValid is the default value (0) and has an empty localization key. The others name the
    /// hint for each failed check.
    /// </summary>
    public enum EInvalidPropertyStates
    {
        [LocalizationKey("")]
        AllValid,

        [LocalizationKey("hintEmptyItemsListOrder")]
        EmptyOrdersList,

        [LocalizationKey("hintInvalidQuantityOrder")]
        InvalidQty,

        [LocalizationKey("hintInvalidPriceOrder")]
        InvalidPrice,

        [LocalizationKey("hintInvalidDiscountOrder")]
        InvalidDiscount,

        /// <summary>The name the touch screen uses for <see cref="EmptyOrdersList"/>.</summary>
        EmptyTable = EmptyOrdersList,

        /// <summary>The name the touch screen uses for <see cref="InvalidQty"/>.</summary>
        Qty = InvalidQty,

        /// <summary>The name the touch screen uses for <see cref="InvalidPrice"/>.</summary>
        Price = InvalidPrice,

        /// <summary>The name the touch screen uses for <see cref="InvalidDiscount"/>.</summary>
        DiscountAndPremium = InvalidDiscount,
    }
}
