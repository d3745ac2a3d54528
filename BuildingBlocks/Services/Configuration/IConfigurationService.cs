using BuildingBlocks.Enums;
using Microsoft.EntityFrameworkCore;

namespace BuildingBlocks.Services.Configuration
{
    /// <summary>
    /// Locations and files of the program.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Whether the database existed at start.
        /// </summary>
        bool IsDatabaseExist { get; }

        /// <summary>
        /// The program.
        /// </summary>
        ESolutions SolutionData { get; }

        /// <summary>
        /// Data folder of the program.
        /// </summary>
        string AppLocation { get; }

        /// <summary>
        /// Name of the program.
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// Path of the log file.
        /// </summary>
        string LogFilePath { get; }

        /// <summary>
        /// Path of the logo.
        /// </summary>
        string LogoPath { get; }

        /// <summary>
        /// Folder of the devices' communication history.
        /// </summary>
        string CommunicationHistoryPath { get; }

        /// <summary>
        /// Path of the database file.
        /// </summary>
        string DatabasePath { get; }

        /// <summary>
        /// Name of the database file.
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// Folder of the receipt templates.
        /// </summary>
        string ReceiptTemplatesPath { get; }

        /// <summary>
        /// Options of the database context.
        /// </summary>
        DbContextOptions<DbContext> GetDatabaseOptions();
    }
}
