// Replaces the common base of the enum XML wrappers of the maker's common library: the enum is
// written as its number and read back from a number (or a member name).
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding an enum value as its number.
    /// </summary>
    /// <typeparam name="TEnum">Enum type</typeparam>
    public abstract class XmlSerializerEnum<TEnum> : IXmlSerializable where TEnum : struct, Enum
    {
        /// <summary>
        /// The wrapped value.
        /// </summary>
        protected TEnum value;

        /// <inheritdoc/>
        public XmlSchema GetSchema() => null;

        /// <inheritdoc/>
        public void ReadXml(XmlReader reader) => value = Enum.Parse<TEnum>(reader.ReadElementContentAsString().Trim(), true);

        /// <inheritdoc/>
        public void WriteXml(XmlWriter writer) => writer.WriteString(Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture));

        /// <inheritdoc/>
        public override string ToString() => value.ToString();
    }
}
