/*
 * Passes each log event and its message straight to the application log repository and awaits the
 * write, so a failing write reaches the caller of AddLogAsync; nothing is buffered or filtered
 * here.
 */
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Logger;

namespace AxisInfrastructure.Services.Logger
{
    /// <summary>
    /// Keeps the log's events in the database's application log.
    /// </summary>
    public class LoggerStorage : ILoggerStorage
    {
        private readonly IApplicationLogRepository applicationLogRepository;

        public LoggerStorage(IApplicationLogRepository applicationLogRepository)
        {
            this.applicationLogRepository = applicationLogRepository;
        }

        /// <inheritdoc/>
        public async Task AddLogAsync(EApplicationLogEvents logEvent, string message) =>
            await applicationLogRepository.AddLogAsync(logEvent, message);
    }
}
