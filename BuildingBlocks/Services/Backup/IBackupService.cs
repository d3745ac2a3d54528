using System.Threading.Tasks;

namespace BuildingBlocks.Services.Backup
{
    /// <summary>
    /// Backups of the database file.
    /// </summary>
    public interface IBackupService
    {
        /// <summary>
        /// Packs the source file into a new backup in the folder.
        /// </summary>
        Task<bool> BackupAsync(string backupFolderPath, string sourceFilePath, string entryName);

        /// <summary>
        /// Deletes the oldest backups beyond the number kept.
        /// </summary>
        Task NormalizeBackupsNumberAsync(string backupFolderPath);
    }
}
