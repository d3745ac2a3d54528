// Replaces the UTF-8 string writer of the maker's common library.
using System.IO;
using System.Text;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// String writer that reports UTF-8, so an XML declaration written to it says utf-8.
    /// </summary>
    public class StringWriterUtf8 : StringWriter
    {
        /// <inheritdoc/>
        public override Encoding Encoding => new UTF8Encoding(false);
    }
}
