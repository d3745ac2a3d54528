// Replaces the online shop type XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EOnlineShopTypes"/> as its number.
    /// </summary>
    public class XmlSerializerEOnlineShopType : XmlSerializerEnum<EOnlineShopTypes>
    {
        public static implicit operator XmlSerializerEOnlineShopType(EOnlineShopTypes value) => new XmlSerializerEOnlineShopType { value = value };

        public static implicit operator EOnlineShopTypes(XmlSerializerEOnlineShopType wrapper) => wrapper.value;
    }
}
