// Replaces the optional unsigned number XML wrapper of the maker's common library; an empty element is no value.
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding an optional unsigned number.
    /// </summary>
    public class XmlSerializerNullableUlong : IXmlSerializable
    {
        private ulong? value;

        public static implicit operator XmlSerializerNullableUlong(ulong value) => new XmlSerializerNullableUlong { value = value };

        public static implicit operator ulong?(XmlSerializerNullableUlong wrapper) => wrapper?.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader)
        {
            string text = reader.ReadElementContentAsString().Trim();
            value = text.Length == 0 ? null : ulong.Parse(text, NumberStyles.None, CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
