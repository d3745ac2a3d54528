using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using BuildingBlocks.Services.Configuration;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.ZipArchive;
using Infrastructure.Services.GlobalEvents.EventsArgs;

namespace Infrastructure.Services.ZipArchive
{
    /// <summary>
    /// Packs files (database copies for backups) into zip archives.
    /// </summary>
    public class ZipService : IZipService
    {
        #region Variables

        private readonly ILoggerService loggerService;
        private readonly IEventsAggregator eventsAggregator;
        private readonly ITranslationService translationService;
        private readonly IConfigurationService configurationService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZipService"/> class.
        /// </summary>
        /// <param name="loggerService">Log the failures are written to.</param>
        /// <param name="eventsAggregator">Global events (busy state while packing asynchronously).</param>
        /// <param name="translationService">Translation service.</param>
        /// <param name="configurationService">Configuration (the data folder for the work file).</param>
        public ZipService(ILoggerService loggerService, IEventsAggregator eventsAggregator, ITranslationService translationService,
            IConfigurationService configurationService)
        {
            this.loggerService = loggerService;
            this.eventsAggregator = eventsAggregator;
            this.translationService = translationService;
            this.configurationService = configurationService;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes a new archive holding the one entry; an existing archive at the path is replaced
        /// only once the new one is complete. The source is read even while another program has it
        /// open for writing. False (and a log record) on failure.
        /// </summary>
        public bool CompressFileToZip(string sourceFilePath, string zipFilePath, string entryName)
        {
            string workFile = null;
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(zipFilePath));
                Directory.CreateDirectory(folder);
                workFile = Path.Combine(folder, Path.GetFileName(zipFilePath) + ".part");

                using (FileStream source = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (FileStream target = new FileStream(workFile, FileMode.Create, FileAccess.Write))
                using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(target, ZipArchiveMode.Create))
                {
                    ZipArchiveEntry entry = archive.CreateEntry(string.IsNullOrEmpty(entryName) ? Path.GetFileName(sourceFilePath) : entryName, CompressionLevel.Optimal);
                    entry.LastWriteTime = File.GetLastWriteTime(sourceFilePath);
                    using Stream entryStream = entry.Open();
                    source.CopyTo(entryStream);
                }

                File.Move(workFile, zipFilePath, true);
                return true;
            }
            catch (Exception ex)
            {
                loggerService?.RegisterError(this, ex, nameof(CompressFileToZip));
                if (workFile is not null && File.Exists(workFile))
                {
                    File.Delete(workFile);
                }

                return false;
            }
        }

        /// <summary>
        /// <see cref="CompressFileToZip"/> on a worker thread; the busy state is shown meanwhile.
        /// </summary>
        public async Task<bool> CompressFileToZipAsync(string sourceFilePath, string zipFilePath, string entryName)
        {
            eventsAggregator?.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            try
            {
                return await Task.Run(() => CompressFileToZip(sourceFilePath, zipFilePath, entryName));
            }
            finally
            {
                eventsAggregator?.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
            }
        }

        #endregion
    }
}
