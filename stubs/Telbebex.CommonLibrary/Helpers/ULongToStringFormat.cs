// Replaces the zero-padded number XML wrapper of the maker's common library.
using System.Globalization;
using Telbebex.CommonLibrary.CustomTypes;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// Unsigned number written with leading zeros to a fixed number of digits.
    /// </summary>
    public class ULongToStringFormat : XmlSerializerULong
    {
        private readonly int digits;

        /// <summary>
        /// Initializes a wrapper that writes its value with <paramref name="digits"/> digits.
        /// </summary>
        /// <param name="digits">Minimal number of digits</param>
        public ULongToStringFormat(int digits)
        {
            this.digits = digits;
        }

        /// <summary>
        /// The wrapped value.
        /// </summary>
        public ulong Value => value;

        /// <inheritdoc/>
        public override string ToString() => value.ToString("D" + digits, CultureInfo.InvariantCulture);
    }
}
