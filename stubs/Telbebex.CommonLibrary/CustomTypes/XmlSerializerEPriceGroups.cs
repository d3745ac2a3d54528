// Replaces the price group XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EPriceGroups"/> as its number.
    /// </summary>
    public class XmlSerializerEPriceGroups : XmlSerializerEnum<EPriceGroups>
    {
        public static implicit operator XmlSerializerEPriceGroups(EPriceGroups value) => new XmlSerializerEPriceGroups { value = value };

        public static implicit operator EPriceGroups(XmlSerializerEPriceGroups wrapper) => wrapper.value;
    }
}
