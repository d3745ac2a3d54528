using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Documents issued for operations.
    /// </summary>
    public interface IDocumentsRepository
    {
        /// <summary>
        /// Stores a document issued for the operation; returns its id.
        /// </summary>
        Task<int> AddDocumentAsync(IBaseDocument document, int operationHeaderId);

        /// <summary>
        /// The documents of this type dated within [from, to], ordered by date and number.
        /// </summary>
        Task<IList<IBaseDocument>> GetDocumentsAsync(EDocumentTypes documentType, DateTime from, DateTime to);

        /// <summary>
        /// The operation a document was issued for, or null.
        /// </summary>
        Task<IBaseOperationHeader> GetDocumentSourceAsync(EDocumentTypes documentType, string documentNumber);

        /// <summary>
        /// The greatest numeric number of the documents of this type (0 when there is none).
        /// </summary>
        Task<long> GetLastDocumentNumberAsync(EDocumentTypes documentType);

        /// <summary>
        /// True when a document of this type with this number is stored.
        /// </summary>
        Task<bool> IsExistDocumentNumberAsync(string documentNumber, EDocumentTypes documentType);
    }
}
