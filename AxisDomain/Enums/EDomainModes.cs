namespace AxisDomain.Enums
{
    /// <summary>
    /// How many stores the domain keeps stock for.
    /// </summary>
    public enum EDomainModes
    {
        /// <summary>
        /// One store.
        /// </summary>
        Single = 0
    }
}
