// Replaces the optional decimal number XML wrapper of the maker's common library; an empty element is no value.
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding an optional decimal number.
    /// </summary>
    public class XmlSerializerNullableDecimal : IXmlSerializable
    {
        private decimal? value;

        public static implicit operator XmlSerializerNullableDecimal(decimal value) => new XmlSerializerNullableDecimal { value = value };

        public static implicit operator decimal?(XmlSerializerNullableDecimal wrapper) => wrapper?.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader)
        {
            string text = reader.ReadElementContentAsString().Trim();
            value = text.Length == 0 ? null : decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
