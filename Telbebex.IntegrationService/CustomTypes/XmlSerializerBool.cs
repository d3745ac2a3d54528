/*
 * Carries a bool through XML as one of two text codes. ReadXml sets it true only when the element
 * text is "2", and false for anything else, such as "1", "true" or empty. WriteXml emits "2" or
 * "1". Implicit conversions let model properties be assigned and read as plain bool.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.CustomTypes
{
    /// <summary>
    /// Custom AxisCloud bool type.
    /// </summary>
    public struct XmlSerializerBool : IXmlSerializable
    {
        public static implicit operator bool(XmlSerializerBool axisCloudBool)
        {
            return axisCloudBool.value;
        }

        public static implicit operator XmlSerializerBool(bool _value)
        {
            return new XmlSerializerBool()
            {
                value = _value
            };
        }

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            value = reader.ReadElementContentAsString().ToLowerInvariant() == "2";
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteString(value == true ? "2" : "1");
        }

        #endregion

        private bool value;
    }
}
