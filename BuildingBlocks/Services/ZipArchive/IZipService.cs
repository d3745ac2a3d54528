using System.Threading.Tasks;

namespace BuildingBlocks.Services.ZipArchive
{
    /// <summary>
    /// Packs files into zip archives.
    /// </summary>
    public interface IZipService
    {
        /// <summary>
        /// Packs a file into a zip archive under the entry name; false on failure.
        /// </summary>
        bool CompressFileToZip(string sourceFilePath, string zipFilePath, string entryName);

        /// <summary>
        /// Asynchronous <see cref="CompressFileToZip"/>.
        /// </summary>
        Task<bool> CompressFileToZipAsync(string sourceFilePath, string zipFilePath, string entryName);
    }
}
