namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// Access to the saved operations that the payment devices need (e.g. receipt numbers).
    /// </summary>
    public interface IOperations
    {
        /// <summary>
        /// The greatest unique sale number recorded for the fiscal device with
        /// <paramref name="fiscalSerialNumber"/>; 0 when none is recorded.
        /// </summary>
        System.Threading.Tasks.Task<ulong> GetLastUniqueSaleNumberAsync(string fiscalSerialNumber);
    }
}
