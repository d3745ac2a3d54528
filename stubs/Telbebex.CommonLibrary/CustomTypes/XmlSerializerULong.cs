// Replaces the unsigned-number XML wrapper of the maker's common library.
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding an unsigned number.
    /// </summary>
    public class XmlSerializerULong : IXmlSerializable
    {
        /// <summary>
        /// The wrapped value.
        /// </summary>
        protected ulong value;

        public static implicit operator XmlSerializerULong(ulong value) => new XmlSerializerULong { value = value };

        public static implicit operator ulong(XmlSerializerULong wrapper) => wrapper.value;

        /// <summary>
        /// Takes the value of another wrapper and keeps this one's format.
        /// </summary>
        public void SetNewValue(XmlSerializerULong other) => value = other.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader) => value = ulong.Parse(reader.ReadElementContentAsString().Trim(), CultureInfo.InvariantCulture);

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(ToString());

        /// <inheritdoc/>
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }
}
