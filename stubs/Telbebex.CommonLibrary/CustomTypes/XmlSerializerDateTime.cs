// Replaces the date/time XML wrapper of the maker's common library. A derived DateTimeToStringFormat
// fixes the written format; reading accepts every format the callers write, because XmlSerializer
// reads into a new plain wrapper.
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a date and time.
    /// </summary>
    public class XmlSerializerDateTime : IXmlSerializable
    {
        /// <summary>
        /// Formats that <see cref="ReadXml"/> accepts.
        /// </summary>
        private static readonly string[] readFormats =
        {
            "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd",
            "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy", "yyyy:MM:dd HH:mm:ss"
        };

        /// <summary>
        /// The wrapped value.
        /// </summary>
        protected DateTime value;

        /// <summary>
        /// Format the value is written in.
        /// </summary>
        protected virtual string Format => "yyyy-MM-ddTHH:mm:ss";

        public static implicit operator XmlSerializerDateTime(DateTime value) => new XmlSerializerDateTime { value = value };

        public static implicit operator DateTime(XmlSerializerDateTime wrapper) => wrapper.value;

        /// <summary>
        /// Takes the value of another wrapper and keeps this one's format.
        /// </summary>
        public void SetNewValue(XmlSerializerDateTime other) => value = other.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader)
        {
            string text = reader.ReadElementContentAsString().Trim();
            value = text.Length == 0 ? default : DateTime.ParseExact(text, readFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value.ToString(Format, CultureInfo.InvariantCulture);
    }
}
