using System;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using AxisInfrastructure.Helpers;
using BuildingBlocks.Enums;
using ReactiveUI;

namespace AxisInfrastructure.ViewModels.Settings
{
    /// <summary>
    /// Restoring the database from a backup archive (the counterpart of CreateDatabaseBackupAsync).
    /// </summary>
    public abstract partial class AbstractAdditionalSettingsViewModel
    {
        /// <summary>
        /// Asks for a backup archive, and after the user confirms, copies the database it holds over
        /// the program's database (through SQLite's backup, so open connections stay valid).
        /// Returns true only when the database was restored; every path re-enables the command.
        /// </summary>
        private async Task<bool> RestoreDatabase()
        {
            IsRestoreDatabaseCommandAvailable.OnNext(false);
            string extractedFile = Path.Combine(Path.GetTempPath(), $"restore_{Guid.NewGuid():N}.db");
            try
            {
                string[] files = await dialogBoxService.ShowOpenFileDialogAsync(zipFilter);
                string archive = files?.FirstOrDefault();
                if (string.IsNullOrEmpty(archive))
                {
                    return false;
                }

                if (await dialogBoxService.ShowYesNoDialogAsync(translationService.LocalizeInterface("msgRestoreDatabase_Confirmation"),
                    translationService.LocalizeInterface("strAttention")) != EDialogBoxResults.Yes)
                {
                    return false;
                }

                using (ZipArchive zip = ZipFile.OpenRead(archive))
                {
                    ZipArchiveEntry entry = zip.GetEntry("target.db") ?? zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".db", StringComparison.OrdinalIgnoreCase));
                    if (entry is null)
                    {
                        Status = translationService.LocalizeInterface("msgInvalidBackupFile");
                        return false;
                    }

                    entry.ExtractToFile(extractedFile, true);
                }

                using (SQLiteConnection source = new SQLiteConnection($"Data Source=\"{extractedFile}\""))
                using (SQLiteConnection target = new SQLiteConnection($"Data Source=\"{configurationService.DatabasePath}\""))
                {
                    source.Open();
                    target.Open();
                    source.BackupDatabase(target, "main", "main", -1, null, 0);
                }

                // The program goes on with the restored settings, and this page shows them, so that
                // its next save doesn't write the former ones back.
                settingsService.ReloadSettings();
                Company = NomenclatureHelper.CreateOurCompanyInstance(configurationService.DomainType, settingsService);
                this.RaisePropertyChanged(nameof(Company));
                USN = settingsService.AppSettings[ESettingKeys.UniqueSaleNumber].ParseTo<int>().ToString();
                UpdateOperatorCode();
                SelectedLanguage = null;
                SelectedBackupOption = null;
                Status = translationService.LocalizeInterface("msgRestoreDataIsSuccess");
                return true;
            }
            catch (Exception ex)
            {
                Status = ex.Message;
                return false;
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                if (File.Exists(extractedFile))
                {
                    File.Delete(extractedFile);
                }

                IsRestoreDatabaseCommandAvailable.OnNext(true);
            }
        }
    }
}
