#nullable enable
using System.Xml.Serialization;

using Telbebex.CommonLibrary.Helpers;

using System.IO;

namespace Infrastructure.Extensions
{
	/// <summary>
	/// Xml data serialization/deserialization methods
	/// </summary>
	public static class XmlExtensions
	{
		/// <summary>
		/// Serialize data to Xml-format
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data">Data being serialized</param>
		/// <returns>Received Xml-string</returns>
		public static string SerializeData<T>(T data) where T : class
		{
			// The UTF-8 writer makes the XML declaration state utf-8 rather than the utf-16 a
			// plain StringWriter reports.
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using StringWriterUtf8 textWriter = new StringWriterUtf8();
			serializer.Serialize(textWriter, data);

			return textWriter.ToString();
		}

		/// <summary>
		/// Deserialize Xml-string
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="xml">Xml-string being deserialized</param>
		/// <returns>Data</returns>
		public static T DeserializeData<T>(string xml) where T : class
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(T));
			using TextReader textReader = new StringReader(xml);

			// A root of another type yields null through the cast, which the null-forgiving
			// operator hides from callers.
			return (deserializer.Deserialize(textReader) as T)!;
		}
	}
}
