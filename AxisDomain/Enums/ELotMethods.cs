namespace AxisDomain.Enums
{
    /// <summary>
    /// How the stock lots of a product are kept.
    /// </summary>
    public enum ELotMethods
    {
        /// <summary>
        /// Every receipt stays a lot of its own, with its own price and date.
        /// </summary>
        None = 0,

        /// <summary>
        /// The lots of a product are merged into one lot at their average price whenever an operation changes them.
        /// </summary>
        Average = 1
    }
}
