// Replaces the optional whole number XML wrapper of the maker's common library; an empty element is no value.
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding an optional whole number.
    /// </summary>
    public class XmlSerializerNullableInt : IXmlSerializable
    {
        private int? value;

        public static implicit operator XmlSerializerNullableInt(int value) => new XmlSerializerNullableInt { value = value };

        public static implicit operator int?(XmlSerializerNullableInt wrapper) => wrapper?.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader)
        {
            string text = reader.ReadElementContentAsString().Trim();
            value = text.Length == 0 ? null : int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
