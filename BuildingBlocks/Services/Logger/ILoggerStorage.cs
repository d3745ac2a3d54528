using System.Threading.Tasks;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.Logger
{
    /// <summary>
    /// Storage the logger writes its records to.
    /// </summary>
    public interface ILoggerStorage
    {
        /// <summary>
        /// Stores a log record dated now.
        /// </summary>
        Task AddLogAsync(EApplicationLogEvents logEvent, string message);
    }
}
