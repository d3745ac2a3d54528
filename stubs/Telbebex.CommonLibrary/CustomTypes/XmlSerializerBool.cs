// Replaces the boolean XML wrapper of the maker's common library; written as "true"/"false".
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a boolean.
    /// </summary>
    public struct XmlSerializerBool : IXmlSerializable
    {
        private bool value;

        public static implicit operator XmlSerializerBool(bool value) => new XmlSerializerBool { value = value };

        public static implicit operator bool(XmlSerializerBool wrapper) => wrapper.value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader) => value = XmlConvert.ToBoolean(reader.ReadElementContentAsString().Trim().ToLowerInvariant());

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(XmlConvert.ToString(value));

        /// <inheritdoc/>
        public override string ToString() => value.ToString();
    }
}
