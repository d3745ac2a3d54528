namespace AxisDomain.Enums
{
    /// <summary>
    /// How the purchase (balance) price of a product is taken from its stock lots.
    /// </summary>
    public enum EPurchasePriceModes
    {
        /// <summary>
        /// From the lots the quantity takes, oldest first, each at its own price.
        /// </summary>
        ByLots = 0,

        /// <summary>
        /// The average price of the lots currently in stock.
        /// </summary>
        ByCurentLotsPrice = 1,

        /// <summary>
        /// The price of the newest lot.
        /// </summary>
        Last = 2
    }
}
