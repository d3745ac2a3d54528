using System.Threading.Tasks;
using BuildingBlocks.Services.Payment;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Keeps the unique sale number (USN) counter ahead of every number already recorded.
    /// </summary>
    public static class UniqueSaleNumberHelper
    {
        /// <summary>
        /// The greater of the counter <paramref name="usn"/> and the last number recorded for the
        /// fiscal device <paramref name="fiscalSerial"/>.
        /// </summary>
        public static async Task<ulong> GetActualUSN(IOperations operations, long usn, string fiscalSerial)
        {
            ulong recorded = await operations.GetLastUniqueSaleNumberAsync(fiscalSerial);
            ulong counter = usn > 0 ? (ulong)usn : 0;
            return recorded > counter ? recorded : counter;
        }
    }
}
