/*
 * Holds a display name and its extension list for file dialogs, and offers static factories for
 * preset filter sets. Extensions are stored without dots or wildcards. DialogBoxService turns each
 * one into a "*.ext" pattern and uses the first filter's first extension as the save dialog's
 * default.
 */
using BuildingBlocks.Services.DialogBox;

namespace Infrastructure.Services.DialogBox
{
    public class FileFilterModel : IFileFilter
    {
        public FileFilterModel(string name, IList<string> extensions)
        {
            Name = name;
            Extensions = extensions;
        }

        public string Name { get; private set; }
        public IList<string> Extensions { get; private set; }
        /// <summary>
        /// Every factory builds new lists on each call, so callers may change the result without
        /// affecting later calls. Here the combined "Image Files" entry comes first, which makes
        /// "png" the default save extension.
        /// </summary>
        public static IList<IFileFilter> GetImagesFileFilters()
        {
            var result = new List<IFileFilter>
            {
                new FileFilterModel("Image Files", new List<string>() { "png", "jpg", "jpeg", "bmp", "ico" }),
                new FileFilterModel("PNG",         new List<string>() { "png" }),
                new FileFilterModel("JPEG",        new List<string>() { "jpg", "jpeg" }),
                new FileFilterModel("BMP",         new List<string>() { "bmp" }),
                new FileFilterModel("ICO",         new List<string>() { "ico" })
            };

            return result;
        }

        public static IList<IFileFilter> GetArchiveFileFilters()
        {
            var result = new List<IFileFilter>
            {
                new FileFilterModel("Zip", new List<string>() { "zip" })
            };

            return result;
        }

        public static IList<IFileFilter> GetTXTFileFilters()
        {
            var result = new List<IFileFilter>
            {
                new FileFilterModel("Text documents", new List<string>() { "txt" })
            };

            return result;
        }

        public static IList<IFileFilter> GetPDFFileFilters()
        {
            var result = new List<IFileFilter>
            {
                new FileFilterModel("PDF", new List<string>() { "pdf" })
            };

            return result;
        }

        /// <summary>
        /// Unlike GetTXTFileFilters, this one also admits "csv" under the same "Text documents"
        /// name.
        /// </summary>
        public static IList<IFileFilter> GetTextFileFilters()
        {
            var result = new List<IFileFilter>
            {
                new FileFilterModel("Text documents", new List<string>() { "txt", "csv" })
            };

            return result;
        }

        /// <summary>
        /// Shares the "Text documents" display name with the text presets but matches only "xml".
        /// </summary>
        public static IList<IFileFilter> GetXMLFileFilters()
        {
            var result = new List<IFileFilter>
            {
                new FileFilterModel("Text documents", new List<string>() { "xml" })
            };

            return result;
        }
    }
}
