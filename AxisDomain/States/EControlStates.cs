namespace AxisDomain.States
{
    /// <summary>
    /// Controls an application works under.
    /// </summary>
    public enum EControlStates
    {
        /// <summary>
        /// No control.
        /// </summary>
        None = 0,

        /// <summary>
        /// Point of sale.
        /// </summary>
        POS = 1
    }
}
