/*
 * Works out a per-platform data folder for one application and exposes the file and folder paths
 * built from it, including log, logo, SQLite database, receipt templates and a shared
 * communication log folder. The constructor fixes AppName first and then calls InitAppLocation,
 * which combines the platform base folder, the family description and AppName, creates the folders
 * and records whether the database file already exists. GetDatabaseOptions points Entity Framework
 * Core at that database file. On Windows an MSIX desktop shortcut can be created through the
 * WScript.Shell COM object. Derived classes use the protected helpers to find and replace images
 * stored in the application folder.
 */
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Configuration;
using Telbebex.CommonLibrary.Helpers;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using System.Linq;
using Avalonia.Platform;
using Avalonia;

namespace Infrastructure.Services.Configuration
{
  public class AbstractConfigurationService : IConfigurationService
  {
    private readonly List<string> supportedImageFormats;
    private readonly EApplicationFamilies appFamily;
    /// <summary>
    /// AppName comes from the SolutionAttributes on the solution value, or from the enum name when
    /// there is none.
    /// </summary>
    public AbstractConfigurationService(EApplicationFamilies appFamily, ESolutions solutionData)
    {
      this.appFamily = appFamily;
      SolutionData = solutionData;
      if (solutionData.GetAttribute<SolutionAttributes>() is SolutionAttributes solutionAttribute)
      {
        AppName = solutionAttribute.ApplicationName;
      }
      else
      {
        AppName = solutionData.ToString();
      }
      supportedImageFormats = new List<string> { ".png", ".jpg", ".jpeg", ".bmp" };
      AppLocation = string.Empty;
      CommunicationHistoryPath = string.Empty;
      // Must come after AppName is set, because AppLocation and the database file name are built
      // from it.
      InitAppLocation();
    }
    #region PROPERTIES
    /// <summary>
    /// Checked once during construction, before the folder is created; later changes to the file
    /// are not reflected.
    /// </summary>
    public bool IsDatabaseExist { get; private set; }
    public ESolutions SolutionData { get; private set; }
    /// <summary>
    /// "C:/ProgramData/Telbebex/Device Manager"
    /// </summary>
    public string AppLocation { get; private set; }
    /// <summary>
    /// "Telbebex Warehouse".
    /// </summary>
    public string AppName { get; protected set; }
    /// <summary>
    /// "C:/ProgramData/Telbebex/Device Manager/logFile.txt"
    /// </summary>
    public string LogFilePath { get { return Path.Combine(AppLocation, "logFile.txt"); } }
    /// <summary>
    /// "C:/ProgramData/Telbebex/Device Manager/logo.ico"
    /// </summary>
    public string LogoPath { get { return Path.Combine(AppLocation, "logo.ico"); } }
    /// <summary>
    /// "C:/ProgramData/Telbebex/Device Manager/Logs"
    /// </summary>
    public string CommunicationHistoryPath { get; private set; }
    /// <summary>
    /// "C:/ProgramData/Telbebex/Device Manager/Telbebex Warehouse.db"
    /// </summary>
    public string DatabasePath { get { return Path.Combine(AppLocation, AppName + ".db"); } }
    /// <summary>
    /// "Telbebex Warehouse.db"
    /// </summary>
    public string DatabaseName { get { return AppName + ".db"; } }
    /// <summary>
    /// "C:/ProgramData/Telbebex/Device Manager/Receipts"
    /// </summary>
    public string ReceiptTemplatesPath
    {
      // Creates the Receipts folder on every access where it is missing, so reading the property
      // has a side effect.
      get
      {
        string receiptsPath = Path.Combine(AppLocation, "Receipts");
        if (!Directory.Exists(receiptsPath))
        {
          Directory.CreateDirectory(receiptsPath);
        }
        return receiptsPath;
      }
    }
    #endregion
    public DbContextOptions<DbContext> GetDatabaseOptions()
    {
      var builder = new DbContextOptionsBuilder<DbContext>();
      // Same file as DatabasePath.
      var connection = new SqliteConnectionStringBuilder { DataSource = Path.Combine(AppLocation, AppName + ".db") }.ToString();
      builder.UseSqlite(connection);
      return builder.Options;
    }
    /// <summary>
    /// Force creates a shortcut on desktop for MSIX versions.
    /// </summary>
    public Task CreateMSIXShortcutAsync()
    {
      return Task.Run(() =>
      {
        // Only Windows gets a shortcut; on other platforms the task completes with no effect.
        if (OperatingSystem.IsWindows())
        {
          string desktopShortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), AppName + ".lnk");

          if (!File.Exists(desktopShortcut))
          {
            string appDataPackagesDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages");

            if (Directory.Exists(appDataPackagesDirPath))
            {
              var appDataPackagesDirInfo = new DirectoryInfo(appDataPackagesDirPath);
              // Picks the most recently created package folder whose name starts with AppName,
              // with or without spaces; for "My App" this matches both "My App..." and "MyApp...".
              var installedMSIXDir = appDataPackagesDirInfo.GetDirectories()
                .Where(d => d.Name.StartsWith(AppName) || d.Name.StartsWith(AppName.Replace(" ", "")))
                .OrderByDescending(d => d.CreationTime)
                .FirstOrDefault();
              if (installedMSIXDir != null)
              {
                // When the ProgID is not registered or no instance is created, no shortcut is made
                // and the task still completes.
                Type? wScriptShellType = Type.GetTypeFromProgID("WScript.Shell");
                if (wScriptShellType != null)
                {
                  dynamic? wScriptShell = Activator.CreateInstance(wScriptShellType);
                  if (wScriptShell != null)
                  {
                    //a shortcut for app desktop icon
                    dynamic shortcut = wScriptShell.CreateShortcut(desktopShortcut);
                    shortcut.IconLocation = LogoPath;
                    // The folder name under Packages serves as the package family name, and "!App"
                    // selects the application entry inside the package.
                    shortcut.TargetPath = "shell:AppsFolder\\" + installedMSIXDir.Name + "!App";
                    shortcut.Save();
                  }
                }
              }
            }
          }
        }
      });
    }
    /// <summary>
    /// Formats are tried in list order, so when both "logo.jpg" and "logo.bmp" exist "logo.jpg" is
    /// returned; when none exists the ".png" path is returned anyway.
    /// </summary>
    protected string GetFullImagePath(string imageName)
    {
      foreach (string format in supportedImageFormats)
      {
        if (File.Exists(Path.Combine(AppLocation, imageName + format)))
        {
          return Path.Combine(AppLocation, imageName + format);
        }
      }
      return Path.Combine(AppLocation, imageName + ".png");
    }
    /// <summary>
    /// An extension outside the list, compared case-sensitively, leaves everything untouched with
    /// error null; failures are reported through error instead of being thrown.
    /// </summary>
    protected void UpdateImage(string imagePath, string newImagePath, out Exception? error)
    {
      string extension = Path.GetExtension(newImagePath);
      error = null;
      if (supportedImageFormats.Contains(extension))
      {
        try
        {
          if (File.Exists(imagePath))
          {
            File.Delete(imagePath);
          }
          // The new file keeps the old base name but takes the new extension, so "logo.png"
          // replaced by "pic.jpg" becomes "logo.jpg"; the old file is already deleted if this copy
          // fails.
          File.Copy(newImagePath, Path.Combine(AppLocation, Path.GetFileNameWithoutExtension(imagePath) + extension), true);
        }
        catch (Exception ex)
        {
          error = new Exception($"Method {nameof(UpdateImage)}; " +
            $"old image - {imagePath}; new image - {newImagePath}.\n" +
            $"Error {ex.Message}.");
        }
      }
    }
    /// <summary>
    /// On any platform other than Windows, Linux or macOS this throws, so construction fails.
    /// </summary>
    private void InitAppLocation()
    {
      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
      {
        //"C:/"
        string? systemDrive = Path.GetPathRoot(Environment.SystemDirectory);
        if (systemDrive is not null)
        {
          //"C:/ProgramData"
          AppLocation = Path.Combine(systemDrive, "ProgramData");
        }
        else
        {
          //Make all file operations in the current directory
          AppLocation = "ProgramData";
        }
      }
      else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
      {
        //"/var/lib"
        AppLocation = Path.Combine("/var", "lib");
      }
      else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
      {
        //"/Users/<username>/Library/Application Support"
        AppLocation = Path.Combine("/Users", Environment.UserName, "Library", "Application Support");
      }
      else throw new Exception("Unidentified operating system!");
      // The communication log folder sits under a fixed "Telbebex/Device Manager" folder,
      // independent of the application family and name.
      CommunicationHistoryPath = Path.Combine(AppLocation, "Telbebex", "Device Manager", "Logs");
      // For example, on Windows with system drive C: this yields "C:\ProgramData\<family
      // description>\<AppName>".
      AppLocation = Path.Combine(AppLocation, appFamily.GetAttributeDescription(), AppName);
      IsDatabaseExist = File.Exists(Path.Combine(AppLocation, DatabaseName));
      if (!Directory.Exists(AppLocation))
      {
        Directory.CreateDirectory(AppLocation);
      }
      if (!Directory.Exists(CommunicationHistoryPath))
      {
        Directory.CreateDirectory(CommunicationHistoryPath);
      }
    }
  }
}
