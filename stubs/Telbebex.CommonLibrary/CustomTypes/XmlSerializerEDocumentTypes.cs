// Replaces the document type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EDocumentTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEDocumentTypes : XmlSerializerEnum<EDocumentTypes>
    {
        public static implicit operator XmlSerializerEDocumentTypes(EDocumentTypes value) => new XmlSerializerEDocumentTypes { value = value };

        public static implicit operator EDocumentTypes(XmlSerializerEDocumentTypes wrapper) => wrapper.value;
    }
}
