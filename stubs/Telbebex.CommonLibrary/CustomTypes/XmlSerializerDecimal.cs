// Replaces the decimal XML wrapper of the maker's common library; written with a point and at
// least two decimals.
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a decimal number.
    /// </summary>
    public class XmlSerializerDecimal : IXmlSerializable
    {
        private decimal value;

        public static implicit operator XmlSerializerDecimal(decimal value) => new XmlSerializerDecimal { value = value };

        public static implicit operator decimal(XmlSerializerDecimal wrapper) => wrapper.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader) => value = decimal.Parse(reader.ReadElementContentAsString().Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value.ToString("0.00##########", CultureInfo.InvariantCulture);
    }
}
