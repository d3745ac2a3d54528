// Replaces the optional floating-point number XML wrapper of the maker's common library; an empty element is no value.
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding an optional floating-point number.
    /// </summary>
    public class XmlSerializerNullableDouble : IXmlSerializable
    {
        private double? value;

        public static implicit operator XmlSerializerNullableDouble(double value) => new XmlSerializerNullableDouble { value = value };

        public static implicit operator double?(XmlSerializerNullableDouble wrapper) => wrapper?.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader)
        {
            string text = reader.ReadElementContentAsString().Trim();
            value = text.Length == 0 ? null : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
