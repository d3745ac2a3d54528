using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// The application log table.
    /// </summary>
    public interface IApplicationLogRepository
    {
        /// <summary>
        /// Stores a log record dated now; returns its id.
        /// </summary>
        Task<int> AddLogAsync(EApplicationLogEvents logEvent, string message);
    }
}
