// Replaces the product code type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EProductCodeTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEProductCodeType : XmlSerializerEnum<EProductCodeTypes>
    {
        public static implicit operator XmlSerializerEProductCodeType(EProductCodeTypes value) => new XmlSerializerEProductCodeType { value = value };

        public static implicit operator EProductCodeTypes(XmlSerializerEProductCodeType wrapper) => wrapper.value;
    }
}
