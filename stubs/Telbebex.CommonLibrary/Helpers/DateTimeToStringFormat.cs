// Replaces the fixed-format date/time XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.CustomTypes;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// Date and time written in a fixed format.
    /// </summary>
    public class DateTimeToStringFormat : XmlSerializerDateTime
    {
        private readonly string format;

        /// <summary>
        /// Initializes a wrapper that writes its value in <paramref name="format"/>.
        /// </summary>
        /// <param name="format">Date and time format, e.g. "dd.MM.yyyy"</param>
        public DateTimeToStringFormat(string format)
        {
            this.format = format;
        }

        /// <inheritdoc/>
        protected override string Format => format;
    }
}
