/*
 * Creates timestamped zip backups of a single file and prunes a backup folder down to a fixed
 * number of the newest ones. BackupAsync names each archive with the local time in the pattern
 * "dd.MM.yyyy(HH-mm-ss)" plus ".zip", and NormalizeBackupsNumberAsync parses that same pattern
 * back out of file names to decide which files are backups and how old they are. Both methods must
 * keep the identical format string, or pruning stops recognising existing backups.
 */
using BuildingBlocks.Services.Backup;
using BuildingBlocks.Services.ZipArchive;
using System;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Services.Backup
{
  /// <summary>
  /// Service for the application data backup and restoring.
  /// </summary>
  public class BackupService : IBackupService
  {
    private readonly IZipService zipService;
    /// <summary>
    /// Number of newest backups kept by NormalizeBackupsNumberAsync.
    /// </summary>
    private readonly int maxBackUpCount;
    public BackupService(IZipService zipService, int maxBackUpCount)
    {
      this.zipService = zipService;
      this.maxBackUpCount = maxBackUpCount;
    }
    public async Task<bool> BackupAsync(string backupFolderPath, string sourceFilePath, string entryName)
    {
      // Second resolution only, so two backups started within the same second get the same file
      // name.
      string backupFilePath = Path.Combine(backupFolderPath, DateTime.Now.ToString("dd.MM.yyyy(HH-mm-ss)") + ".zip");
      return await zipService.CompressFileToZipAsync(sourceFilePath, backupFilePath, entryName);
    }
    /// <summary>
    /// Normalize backups' number by deleting old backups.
    /// </summary>
    public async Task NormalizeBackupsNumberAsync(string backupFolderPath)
    {
      await Task.Run(() =>
      {
        DirectoryInfo backupDirectoryInfo = new DirectoryInfo(backupFolderPath);
        if (!backupDirectoryInfo.Exists)
        {
          return;
        }
        List<DateTime> backupDates = new List<DateTime>();
        foreach (FileInfo file in backupDirectoryInfo.GetFiles())
        {
          try
          {
            // Trim removes any leading or trailing '.', 'z', 'i' or 'p' characters, which leaves
            // the timestamp of a name made by BackupAsync; names that fail to parse throw and are
            // skipped, so they are never deleted.
            DateTime fileDate = DateTime.ParseExact(file.Name.Trim(".zip".ToCharArray()), "dd.MM.yyyy(HH-mm-ss)", System.Globalization.CultureInfo.InvariantCulture);
            backupDates.Add(fileDate);
          }
          catch (Exception)
          {
            //Some file with that was added to the backup directory beside backups
          }
        }
        if (backupDates.Count > maxBackUpCount)
        {
          int counter = 0;
          // Newest first, so the first maxBackUpCount entries survive; with a limit of 3 and 5
          // parsed backups, the 4th and 5th, the two oldest, are deleted.
          List<DateTime> sortedBackupDates = backupDates.OrderByDescending(d => d).ToList();
          counter = 0;
          sortedBackupDates.ForEach(d =>
          {
            counter++;
            if (counter > maxBackUpCount)
            {
              // The file name is rebuilt from the parsed date, which matches the original name
              // only because both sides use the same format.
              FileInfo deleteBackupFile = new FileInfo(Path.Combine(backupFolderPath, d.ToString("dd.MM.yyyy(HH-mm-ss)") + ".zip"));
              if (deleteBackupFile.Exists)
              {
                deleteBackupFile.Delete();
              }
            }
          });
        }
      });
    }
  }
}
