using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace Infrastructure.Services.Logger
{
    /// <summary>
    /// Application log: every record is appended to the log file and stored in the application log
    /// table through <see cref="ILoggerStorage"/>. A database failure being logged is also announced
    /// with <see cref="DataBaseErrorEventArgs"/>.
    /// </summary>
    public class LoggerService : ILoggerService
    {
        #region Variables

        /// <summary>
        /// Serializes the writes to the log file.
        /// </summary>
        private static readonly object fileLock = new object();

        private readonly ISettingsService settingsService;
        private readonly ITranslationService translationService;
        private readonly ILoggerStorage loggerStorage;
        private readonly IEventsAggregator eventsAggregator;
        private readonly string logFilePath;
        private readonly string communicationHistoryPath;
        private readonly string appName;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerService"/> class.
        /// </summary>
        /// <param name="settingsService">Settings service.</param>
        /// <param name="translationService">Translation of the messages shown to the user.</param>
        /// <param name="loggerStorage">Application log table.</param>
        /// <param name="eventsAggregator">Global events.</param>
        /// <param name="logFilePath">Path of the log file.</param>
        /// <param name="communicationHistoryPath">Folder of the devices' communication history.</param>
        /// <param name="appName">Name of the program, written in every record.</param>
        public LoggerService(ISettingsService settingsService, ITranslationService translationService, ILoggerStorage loggerStorage,
            IEventsAggregator eventsAggregator, string logFilePath, string communicationHistoryPath, string appName)
        {
            this.settingsService = settingsService;
            this.translationService = translationService;
            this.loggerStorage = loggerStorage;
            this.eventsAggregator = eventsAggregator;
            this.logFilePath = logFilePath;
            this.communicationHistoryPath = communicationHistoryPath;
            this.appName = appName;
        }

        #endregion

        #region Public methods

        /// <inheritdoc/>
        public void RegisterError(object sender, Exception exception, string method) =>
            Register(EApplicationLogEvents.Error, $"{SenderName(sender)}.{method}: {Describe(exception)}", exception);

        /// <inheritdoc/>
        public void RegisterError(object sender, Exception exception) =>
            Register(EApplicationLogEvents.Error, $"{SenderName(sender)}: {Describe(exception)}", exception);

        /// <inheritdoc/>
        public void RegisterError(object sender, string message) =>
            Register(EApplicationLogEvents.Warning, $"{SenderName(sender)}: {message}", null);

        /// <inheritdoc/>
        public void RegisterError(object sender, string message, string method) =>
            Register(EApplicationLogEvents.Warning, $"{SenderName(sender)}.{method}: {message}", null);

        /// <inheritdoc/>
        public void RegisterError(EApplicationLogEvents logEvent, string message) => Register(logEvent, message, null);

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the record to the file at once and to the table in the background.
        /// </summary>
        private void Register(EApplicationLogEvents logEvent, string message, Exception exception)
        {
            WriteToFile(logEvent, message, exception?.StackTrace);

            if (loggerStorage is not null)
            {
                _ = StoreAsync(logEvent, message);
            }

            if (exception is DbUpdateException or SqliteException || exception?.InnerException is SqliteException)
            {
                eventsAggregator?.InvokeCallBacks(new DataBaseErrorEventArgs(translationService?.LocalizeInterface("msgErrorDuringSaving") ?? exception.Message));
            }
        }

        /// <summary>
        /// Stores the record in the table; a failure there goes to the file only.
        /// </summary>
        private async Task StoreAsync(EApplicationLogEvents logEvent, string message)
        {
            try
            {
                await Task.Run(() => loggerStorage.AddLogAsync(logEvent, message));
            }
            catch (Exception ex)
            {
                WriteToFile(EApplicationLogEvents.Error, $"{nameof(LoggerService)}.{nameof(StoreAsync)}: {Describe(ex)}", null);
            }
        }

        /// <summary>
        /// Appends "date time [event] program: message" (and the stack trace) to the log file; a log
        /// file that can't be written loses the record.
        /// </summary>
        private void WriteToFile(EApplicationLogEvents logEvent, string message, string stackTrace)
        {
            if (string.IsNullOrEmpty(logFilePath))
            {
                return;
            }

            StringBuilder record = new StringBuilder()
                .Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(" [").Append(logEvent).Append("] ")
                .Append(appName).Append(": ").AppendLine(message);
            if (!string.IsNullOrEmpty(stackTrace))
            {
                record.AppendLine(stackTrace);
            }

            try
            {
                lock (fileLock)
                {
                    string folder = Path.GetDirectoryName(Path.GetFullPath(logFilePath));
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(logFilePath, record.ToString());
                }
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Type name of the sender (the name itself when the sender is a string).
        /// </summary>
        private static string SenderName(object sender) => sender switch
        {
            null => "Unknown",
            string name => name,
            Type type => type.Name,
            _ => sender.GetType().Name
        };

        /// <summary>
        /// Type and message of the exception and of its inner exceptions.
        /// </summary>
        private static string Describe(Exception exception)
        {
            StringBuilder text = new StringBuilder();
            for (Exception e = exception; e is not null; e = e.InnerException)
            {
                text.Append(text.Length == 0 ? string.Empty : " ---> ").Append(e.GetType().Name).Append(": ").Append(e.Message);
            }

            return text.ToString();
        }

        #endregion
    }
}
