// Replaces the partner type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EPartnerTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEPartnerType : XmlSerializerEnum<EPartnerTypes>
    {
        public static implicit operator XmlSerializerEPartnerType(EPartnerTypes value) => new XmlSerializerEPartnerType { value = value };

        public static implicit operator EPartnerTypes(XmlSerializerEPartnerType wrapper) => wrapper.value;
    }
}
