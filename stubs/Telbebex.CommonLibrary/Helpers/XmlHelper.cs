// Replaces the XML serialization and enum-description extensions of the maker's common library.
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// XML serialization and enum description extensions.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Serializes the object to UTF-8 XML text.
        /// </summary>
        public static string SerializeData<T>(this T data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using StringWriterUtf8 writer = new StringWriterUtf8();
            serializer.Serialize(writer, data);
            return writer.ToString();
        }

        /// <summary>
        /// Deserializes XML text to an object of type <typeparamref name="T"/>.
        /// </summary>
        public static T DeserializeData<T>(this string xml) where T : class
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using StringReader reader = new StringReader(xml);
            return serializer.Deserialize(reader) as T;
        }

        /// <summary>
        /// The text of the value's [Description], or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value) => value.GetAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
