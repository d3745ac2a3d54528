// Replaces the item type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EItemTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEItemType : XmlSerializerEnum<EItemTypes>
    {
        public static implicit operator XmlSerializerEItemType(EItemTypes value) => new XmlSerializerEItemType { value = value };

        public static implicit operator EItemTypes(XmlSerializerEItemType wrapper) => wrapper.value;
    }
}
