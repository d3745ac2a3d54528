// Replaces the receipt type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EECCheckTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEECCheckType : XmlSerializerEnum<EECCheckTypes>
    {
        public static implicit operator XmlSerializerEECCheckType(EECCheckTypes value) => new XmlSerializerEECCheckType { value = value };

        public static implicit operator EECCheckTypes(XmlSerializerEECCheckType wrapper) => wrapper.value;
    }
}
