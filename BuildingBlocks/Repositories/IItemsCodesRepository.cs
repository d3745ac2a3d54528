using System.Collections.Generic;
using System.Threading.Tasks;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Item codes: the next free item code and the non-standard barcodes.
    /// </summary>
    public interface IItemsCodesRepository
    {
        /// <summary>
        /// One more than the greatest numeric item code (1 when there is none).
        /// </summary>
        Task<long> GetNextItemCodeAsync();

        /// <summary>
        /// The stored barcodes (of items and of their additional codes) that are not standard EAN/UPC
        /// barcodes: the prefixes the barcode check matches scanned codes against.
        /// </summary>
        Task<IList<string>> GetNotStandartBarcodesAsync();
    }
}
