namespace Infrastructure.Enums
{
    /// <summary>
    /// Number formats the converters apply (passed as converter parameter by name).
    /// </summary>
    public enum EDigitalFormats
    {
        Qty,
        /// <summary>Same format as <see cref="Qty"/>.</summary>
        Quantity = Qty,
        Price,
        Discount,
        F0_Percent,
        Integer
    }
}
