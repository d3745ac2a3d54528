// Replaces the operation type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EOperTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEOperType : XmlSerializerEnum<EOperTypes>
    {
        public static implicit operator XmlSerializerEOperType(EOperTypes value) => new XmlSerializerEOperType { value = value };

        public static implicit operator EOperTypes(XmlSerializerEOperType wrapper) => wrapper.value;
    }
}
